namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Ids of logged errors; the number is part of the name.
    /// </summary>
    public enum EID
    {
        ER_ID_172 = 172,
        ER_ID_173 = 173,
        ER_ID_174 = 174
    }

    /// <summary>
    /// Ids of logged warnings; the number is part of the name.
    /// </summary>
    public enum IID
    {
        WA_ID_20175 = 20175
    }
}
