using System.Threading.Tasks;

namespace Model.WCF.Services
{
    public interface ILocateService
    {
        /// <summary>
        /// The device's position, or null when none could be found.
        /// </summary>
        Task<Xamarin.Essentials.Location> GetCurrentLocation();
    }
}
