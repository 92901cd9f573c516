/// <summary>
/// One text entry: an id and its two language variants.
/// </summary>
public class LanguageInfo
{
    public int id { get; set; }
    
    public string[] contents = new string[2];
}
