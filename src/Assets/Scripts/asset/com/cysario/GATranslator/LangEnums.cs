public enum LangEnums
{
    English,
    ChineseSimplified,
    ChineseTraditional,
    Korean,
    Thai,
    Japanese,
    Malay,
    Spanish,
    French,
    German,
    Italian,
    Portuguese,
    Russian
}
