/// <summary>
/// Kinds of credit entries: title, one or two columns, image, or blank space.
/// </summary>
public enum CreditType
{
    Title,
    SingleColumn,
    TwoColumns,
    Image,
    EmptySpace
}
