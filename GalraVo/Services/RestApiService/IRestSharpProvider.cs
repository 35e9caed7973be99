/*
 * Declares generic GET, POST, PUT and DELETE calls that return T itself instead of a ResponseModel
 * wrapper; every parameter collection is optional and defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models;

namespace GalraVo.Services.RestApiService
{
    public interface IRestSharpProvider
    {
        Task<T> Get<T>(string url, IReadOnlyCollection<RequestParameter> parameters = null);

        Task<T> Post<T>(string url, IReadOnlyCollection<RequestParameter> parameters = null);

        Task<T> Put<T>(string url, IReadOnlyCollection<RequestParameter> parameters = null);

        Task<T> Delete<T>(string url, IReadOnlyCollection<RequestParameter> parameters = null);
    }
}
