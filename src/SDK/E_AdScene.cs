/*
 * Ad placements; AdSDKAndroid sends a member's name, not its number, to Java.
 */
namespace SDK
{
    public enum E_AdScene
    {
        None =0,
        AD_Texiao = 1,
        AD_Banner = 2,
        AD_insert = 3,
        AD_Video = 4,
        TV = 5
    }
}
