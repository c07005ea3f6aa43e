/*
 * The buildings that can be upgraded, and how long an upgrade takes: each ModificateTime value is its
 * number of seconds.
 */
namespace Modification_
{
    public enum ModificateType
    {
        Bonfire,
        Abatis,
        Storage
    }

    public enum ModificateTime
    {
        _5min = 300,
        _25min = 1500,
        _45min = 2700,
        _60min = 3600
    }
}
