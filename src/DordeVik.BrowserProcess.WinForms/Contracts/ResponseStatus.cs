/*
 * Says whether a CAD response is interim progress or ends its request.
 */
namespace DordeVik.BrowserProcess.Status
{
    public enum ResponseStatus
    {
        Success,
        Failure,
        Progress
    }
}
