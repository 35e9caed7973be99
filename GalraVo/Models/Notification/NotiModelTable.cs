/*
 * Wraps the persisted notification rows under a JSON "Table" key.
 */
using System.Collections.Generic;

namespace GalraVo.Models.Notification
{
    public class NotiModelTable
    {
        public IEnumerable<NotiModelExtension> Table { get; set; }
    }
}
