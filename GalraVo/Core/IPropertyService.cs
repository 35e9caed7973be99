/*
 * A key-value property store; despite its name, GetValueAsync returns T directly, and only
 * SavePropertiesAsync is awaitable.
 */
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace GalraVo.Core
{
    public interface IPropertyService
    {
        T GetValueAsync<T>(string property);
        void SetValue<T>(string property, T value);
        bool Exists(string property);
        bool Remove(string property);
        Task SavePropertiesAsync();
    }
}
