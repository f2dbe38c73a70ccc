namespace DazzleUI2.Demo.ifly
{
    /// <summary>
    /// A result of the real-time recognition service (Cn.st).
    /// </summary>
    class St
    {
    }
}
