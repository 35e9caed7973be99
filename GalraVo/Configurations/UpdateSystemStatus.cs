namespace GalraVo.Configurations
{
    public static partial class AppConstants
    {
        /// <summary>
        /// The state of a system notice; Update shows the maintenance popup.
        /// </summary>
        public enum UpdateSystemStatus
        {
            None,
            Update
        }
    }
}
