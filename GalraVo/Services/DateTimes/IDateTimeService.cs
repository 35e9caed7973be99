/*
 * Declares VietNameDateTime, an asynchronous call that returns a System.DateTime.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace GalraVo.Services.DateTimes
{
    public interface IDateTimeService
    {
        Task<System.DateTime> VietNameDateTime();
    }
}
