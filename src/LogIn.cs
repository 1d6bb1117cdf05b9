/// <summary>
/// Login reply; Get_IsSuccess is true only when comment is exactly "login success", whatever
/// error_code holds.
/// </summary>
[System.Serializable]
public class Login : APIResponseDataBase
{
    //{"error_code":"0000","comment":"login success"},
    #region comment define
    public bool Get_IsSuccess
    {
        get
        {
            if (comment == "login success")
                return true;
            else
                return false;
        }
    }
    #endregion
}
