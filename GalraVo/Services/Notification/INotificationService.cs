using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models.Notification;

namespace GalraVo.Services.Notification
{
    /// <summary>
    /// Notification count, list, detail, read status and device registration.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Hàm láy số lượng thông báo
        /// </summary>
        Task<NotiResponseModel> GetCountNoti();

        /// <summary>
        /// Hàm lấy danh sách thông báo
        /// </summary>
        Task<IEnumerable<NotiModelExtension>> GetNotiList(long maxScheduleDate);

        /// <summary>
        /// Hàm lấy chi tiết Noti
        /// </summary>
        Task<NotiDetailModel> GetNotiDetail(int idnoti);

        /// <summary>
        /// Hàm cập nhật trạng thái Noti "6,7,8" hoặc ALL
        /// </summary>
        Task<NotiResponseModel> UpdateNotiStatus(string ids = "ALL");

        /// <summary>
        /// Hàm cập nhật DeviceID
        /// </summary>
        Task<NotiResponseModel> UpdateDeviceID(string deviceID);
    }
}
