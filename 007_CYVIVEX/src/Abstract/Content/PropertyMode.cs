namespace CYVIVEX.Abstract.Content
{
    public enum PropertyMode
    {
        initialize, active, reInitialize
    }
}
