/*
 * Kind of package; PackageService lookups by ship or number also match on it.
 */
namespace ADE_DB.DataModel
{
    public enum PackageType
    {
        Company,
        Officer
    }
}
