namespace Borland.Vcl.Units
{
    /// <summary>
    /// Unit class of Borland.Vcl.SysUtils. The unit's classes run its class constructor before their
    /// first use; the unit has no initialization of its own.
    /// </summary>
    public class SysUtils
    {
    }
}
