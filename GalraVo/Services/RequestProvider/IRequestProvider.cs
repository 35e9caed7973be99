/*
 * Declares two HTTP request abstractions of the same shape: a settable Token and generic GET,
 * POST, PUT and DELETE calls that wrap the result in ResponseModel<TResult>. Parameters travel as
 * read-only RequestParameter collections.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models;


namespace GalraVo.Services.RequestProvider
{
    public interface IRequestProvider
    {
        string Token { get; set; }

        /// <summary>
        /// Only GET makes the parameters optional, defaulting to null.
        /// </summary>
        Task<ResponseModel<TResult>> GetAsync<TResult>(string uri,
            IReadOnlyCollection<RequestParameter> parameters = null);

        Task<ResponseModel<TResult>> PostAsync<TResult>(string uri,
            IReadOnlyCollection<RequestParameter> parameters);

        Task<ResponseModel<TResult>> PutAsync<TResult>(string uri,
            IReadOnlyCollection<RequestParameter> parameters);

        Task<ResponseModel<TResult>> DeleteAsync<TResult>(string uri,
            IReadOnlyCollection<RequestParameter> parameters);

    }

    /// <summary>
    /// Mirrors IRequestProvider, adding a PUT overload that sends a raw JSON string instead of a
    /// parameter collection.
    /// </summary>
    public interface IRequestProviderFG
    {
        string Token { get; set; }

        Task<ResponseModel<TResult>> GetAsync<TResult>(string uri,
            IReadOnlyCollection<RequestParameter> parameters = null);

        Task<ResponseModel<TResult>> PostAsync<TResult>(string uri,
            IReadOnlyCollection<RequestParameter> parameters);

        Task<ResponseModel<TResult>> PutAsync<TResult>(string uri,
            IReadOnlyCollection<RequestParameter> parameters);

        Task<ResponseModel<TResult>> PutAsync<TResult>(string uri, string rawJson);

        Task<ResponseModel<TResult>> DeleteAsync<TResult>(string uri, 
            IReadOnlyCollection<RequestParameter> parameters);
    }
}
