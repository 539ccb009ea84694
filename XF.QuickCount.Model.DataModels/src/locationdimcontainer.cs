using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>
    /// A storage location (site, warehouse, WMS location, pallet); also the row type of the local
    /// InventoryDb table of WMS locations.
    /// </summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class locationdimcontainer : inventdimcontainer
    {
        public bool IsValidLocation => !string.IsNullOrWhiteSpace(InventLocationId);

        /// <summary>New location holding only the storage dimensions of src.</summary>
        public static locationdimcontainer FromInventDimContainer(inventdimcontainer src)
        {
            var location = new locationdimcontainer();
            location.ChangeLocation(src);
            return location;
        }
    }
}
