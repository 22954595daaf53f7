/// <summary>
/// Classifies a download failure as unknown, timed out or a bad URL.
/// </summary>
public enum EDownLoadErrorType
{
    UnKnown,
    TimeOut,
    UrlError
}
