/*
 * One shared instance, reached through the static get(), maps string keys to fixed texts for an
 * announcement dialog. These texts are its title, line-break sequences, patterns for double-star,
 * single-star and web-link markup, link prefixes and an error message prefix.
 */
namespace k{
internal class ObfuscateTable
{
    private static readonly ObfuscateTable instance = new ObfuscateTable();

    private readonly Dictionary<string, string> table = new Dictionary<string, string>
    {
        { "frmRemindModalJularinf", "Announcement" },
        { "Remindmodalxmlcs21960", "\r\n" },
        { "Remindmodalxmlcs21961", "\r\n" },
        { "Remindmodalxmlcs21962", "\n" },
        { "Remindmodalxmlcs21963", "\n" },
        { "Remindmodalxmlcs21986", @"\*\*(.+?)\*\*" },
        { "Remindmodalxmlcs21987", @"\*(.+?)\*" },
        { "Remindmodalxmlcs21988", @"https?://[^\s]+" },
        { "Remindmodalxmlcs22031", "http://" },
        { "Remindmodalxmlcs22032", "https://" },
        { "Remindmodalxmlcs22036", "Open " },
        { "Remindmodalxmlcs22051", "**" },
        { "Remindmodalxmlcs22052", "**" },
        { "Remindmodalxmlcs22057", "*" },
        { "Remindmodalxmlcs22058", "*" },
        { "Remindmodalxmlcs22059", "**" },
        { "Remindmodalxmlcs22097", "Could not open the link: " },
    };

    public static ObfuscateTable get()
    {
        return instance;
    }

    /// <summary>
    /// Reads the dictionary by indexer, so a key not in the table throws KeyNotFoundException
    /// rather than returning null.
    /// </summary>
    public string get(string key)
    {
        return table[key];
    }
}
}
