/*
 * Declares one asynchronous call, GetCacheShovel, that returns an UpdateSystemModel.
 */
using GalraVo.Models;
using System.Threading.Tasks;

namespace GalraVo.Services.UpdateSystem
{
    public interface ICacheUpdateSystemService
    {
        Task<UpdateSystemModel> GetCacheShovel();
    }
}
