namespace FppUtilities
{
    /// <summary>
    /// Comparison made by MathUtility.CheckTolerance; isEqual is the other name of Equal.
    /// </summary>
    public enum ToleranceCheckTypeEnum
    {
        Equal,
        NotEqual,
        LessThan,
        LessOrEqual,
        GreaterThan,
        GreaterOrEqual,
        isEqual = Equal
    }
}
