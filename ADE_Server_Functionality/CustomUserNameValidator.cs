/*
 * Checks WCF user name and password credentials against the pair held by
 * ServiceCredentialsManager; throwing rejects the caller and returning accepts it.
 */
using System;
using System.IdentityModel.Selectors;
using System.Security;
using System.IdentityModel.Tokens;

namespace ADE_Server_Functionality
{
    public class CustomUserNameValidator : UserNamePasswordValidator
    {
        public override void Validate(string userName, string password)
        {
            if (null == userName || null == password)
            {
                throw new ArgumentNullException();
            }

            // If the credentials file could not be read, both stored values are null and every
            // login fails here.
            if (userName != ServiceCredentialsManager.UserName || password != ServiceCredentialsManager.Password)
            {
                throw new Exception("Unknown Username or Incorrect Password");
            }
            
            return;
        }
    }
}
