
/// <summary>
/// Gender codes with explicit values: 0 is unknown, 1 is male, 2 is female.
/// </summary>
public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2
}
