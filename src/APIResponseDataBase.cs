/*
 * Base for API reply types; ErrorCode interprets error_code and Clear resets it.
 */
using System;

public class APIResponseDataBase : IClearStruct
{
    public string comment, error_code;

    public APIErrorCode ErrorCode
    {
        get
        {
            // A null or empty code yields Void; otherwise a number that is a defined member yields
            // that member, and any other number yields Unknown.
            if (!string.IsNullOrEmpty(error_code))
            {
                return Method.IsEnumMember<APIErrorCode>(Method.ParseValueToInt(error_code)) ? Method.IntStringToEnum<APIErrorCode>(error_code) : APIErrorCode.Unknown;
            }
            else return APIErrorCode.Void;
        }
    }

    #region IClear
    public virtual void Clear()
    {
        error_code = null;
    }
    #endregion
}
