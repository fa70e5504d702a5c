// Stand-in for the JalreZa client framework's resources (the maker's, not to be had here): the
// answer button texts.
namespace JalreZa.Client.Properties;

public static class Resources
{
    public static string MessageResult_OK => "OK";
    public static string MessageResult_Yes => "Yes";
    public static string MessageResult_YesToAll => "Yes to all";
    public static string MessageResult_No => "No";
    public static string MessageResult_NoToAll => "No to all";
    public static string MessageResult_Cancel => "Cancel";
}
