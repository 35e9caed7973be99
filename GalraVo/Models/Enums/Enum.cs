/*
 * Three app enums; only ConditionType pins explicit values, 0 to 4.
 */
namespace GalraVo.Models.Enums
{
    public enum CurrentPage
    {
        /// <summary>
        /// Numbered from 0, so default(CurrentPage) is WatchList, not None.
        /// </summary>
        WatchList,
        None,
        MainContent,
        SettingNoti,
        SettingPassword
    }
    public enum ConditionType
    {
        NORMAL = 0,
        BB = 1,
        OCO = 2,
        UP = 3,
        DOWN = 4
    }
    public enum SessionStatus
    {
        None,
        Expired,
        Living,
        NotEnoughCondition,
        Relogin
    }

}
