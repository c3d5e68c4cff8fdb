// Stand-in for ESRI.ArcGIS.esriSystem. There is no ArcGIS licence here: no product is initialized
// and GetLicenseProductName never names one, so every ArcInfo-only step of the add-in stays skipped.
namespace ESRI.ArcGIS.esriSystem
{
    public enum esriLicenseProductCode
    {
    }

    public interface IAoInitialize
    {
        esriLicenseProductCode InitializedProduct();
    }

    public interface ILicenseInformation
    {
        string GetLicenseProductName(esriLicenseProductCode Product);
    }

    public class AoInitializeClass : IAoInitialize, ILicenseInformation
    {
        public esriLicenseProductCode InitializedProduct()
        {
            return default(esriLicenseProductCode);
        }

        public string GetLicenseProductName(esriLicenseProductCode Product)
        {
            return string.Empty;
        }
    }

    public interface IName
    {
        object Open();
    }

    public interface IPropertySet
    {
    }

    /// <summary>A class identifier; the add-in only passes these on.</summary>
    public class UID
    {
    }

    public interface IStepProgressor
    {
        int Position { get; set; }
    }
}
