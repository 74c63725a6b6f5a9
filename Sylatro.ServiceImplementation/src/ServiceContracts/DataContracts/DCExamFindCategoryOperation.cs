namespace Sylatro.ServiceContracts.DataContracts
{
    /// <summary>
    /// NONE finds no category, ALL every one.
    /// </summary>
    public enum DCExamFindCategoryOperation
    {
        NONE,
        ALL
    }
}
