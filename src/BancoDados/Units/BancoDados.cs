namespace BancoDados.Units
{
    /// <summary>
    /// Unit class of BancoDados. TWebForm2 runs its class constructor before the page is used; the
    /// unit has no initialization of its own.
    /// </summary>
    public class BancoDados
    {
    }
}
