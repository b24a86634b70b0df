/*
 * Names the two ways Connection can join parts: weld or cast unit.
 */
namespace cs_net_lib
{
    public static class Constants
    {
        public enum ConnectionType
        {
            WELD,
            CAST_UNIT
        }
    }
}
