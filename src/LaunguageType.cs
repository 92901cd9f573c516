/// <summary>Indexes the two text columns of the language tables.</summary>
public enum LaunguageType
{
    Chinese,
    English,
}
