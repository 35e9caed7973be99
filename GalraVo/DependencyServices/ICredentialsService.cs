/*
 * Persistent storage for login state: session and JWT tokens, client code and name, password, a
 * remember flag, language, a notification type and an app status time. Most values come in
 * save/get pairs, with separate delete calls. SaveLanguage takes a bool, while GetLanguage returns
 * an int.
 */
namespace GalraVo.DependencyServices
{
    public interface ICredentialsService
    {
        void DeleteNotiFu();
        void SaveNotiTra(string typeNoti);
        string GetNotiFu();
        void SaveSessionToken(string token);
        string GetSessionToken();
        void DeleteData();
        bool CheckTokenExists();
        void SaveClientCode(string clientCode);
        string GetClientCode();
        void SaveClientName(string clientName);
        string GetClientName();
        void SavePassWord(string password);
        string GetPassWord();
        void SaveJwtToken(string jwt);
        string GetJwtToken();
        void SaveRemember(bool isRemember);
        bool GetRemember();
        void SaveLanguage(bool isLanguage);
        int GetLanguage();
        void DeleteDatacheckSession();
        void DeleteSessionToken();
        bool GetStatusOtherApp();
        void SaveStatusApp(string time);
        void DeleteStatusApp();
        void UpDateStatusApp(string time);
    }
}
