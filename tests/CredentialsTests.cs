/*
 * Checks the user name validator against the credentials stored as XML in ServiceCredentials.txt
 * in the base directory, a file the validator itself writes when it is missing.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using ADE_Server_Functionality;
using Xunit;

namespace ADE.Tests
{
    public class CredentialsTests
    {
        [Fact]
        public void Validator_AcceptsOnlyTheCredentialsOfServiceCredentialsTxt()
        {
            var validator = new CustomUserNameValidator();
            Assert.Throws<ArgumentNullException>(() => validator.Validate("user", null));
            Assert.Throws<ArgumentNullException>(() => validator.Validate(null, "password"));
            // The first check reads ServiceCredentials.txt, writing the defaults when it is missing.
            Assert.Throws<Exception>(() => validator.Validate("user", "wrong password"));

            var stored = ReadServiceCredentials();
            validator.Validate(stored.UserName, stored.Password);
            // Assert.Throws matches the exact type, so refusals must be a plain Exception and not
            // a subclass. The appended character checks that the password must match in full.
            Assert.Throws<Exception>(() => validator.Validate(stored.UserName, stored.Password + "x"));
        }

        internal static ServiceCredentials ReadServiceCredentials()
        {
            using (var reader = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceCredentials.txt")))
                return (ServiceCredentials)new XmlSerializer(typeof(ServiceCredentials)).Deserialize(reader);
        }
    }
}
