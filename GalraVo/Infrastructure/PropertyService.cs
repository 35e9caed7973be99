/*
 * Reads and writes typed values in Application.Current.Properties. SetValue changes only the
 * in-memory dictionary until SavePropertiesAsync persists it.
 */
using System;
using System.Threading.Tasks;
using GalraVo.Core;
using Xamarin.Forms;

namespace GalraVo.Infrastructure
{
    class PropertyService : IPropertyService
    {
        public T GetValueAsync<T>(string property)
        {
            if (Application.Current.Properties.ContainsKey(property))
            {
                // A stored value that already has the requested type is returned as is. Otherwise
                // Convert.ChangeType tries a conversion, so a stored long 2 read as int gives 2.
                if (Application.Current.Properties[property] is T)
                {
                    return (T)Application.Current.Properties[property];

                }
                try
                {
                    return (T)Convert.ChangeType(Application.Current.Properties[property], typeof(T));
                }
                catch (InvalidCastException)
                {
                    // Only a failed cast becomes default(T). Other conversion errors, such as a
                    // FormatException for text that is not a number, reach the caller.
                    return default(T);
                }
            }
            else
            {
                return default(T);
            }
        }

        public void SetValue<T>(string property, T value)
        {
            Application.Current.Properties[property] = value;
        }

        public bool Exists(string property)
        {
            return Application.Current.Properties.ContainsKey(property);
        }

        public bool Remove(string property)
        {
            return Application.Current.Properties.Remove(property);
        }

        public async Task SavePropertiesAsync()
        {
            await Application.Current.SavePropertiesAsync();
        }
    }
}
