namespace FppUtilities
{
    /// <summary>
    /// Kind of element a profile is assigned to (passed to the profile queries as @Tipo).
    /// </summary>
    public enum ElementType
    {
        NONE = 0
    }
}
