// Stand-in for the JalreZa framework (the maker's, not to be had here): the validation messages of
// a business object.
namespace JalreZa.Validation;

public enum RuleSeverity
{
    Error,
    Warning,
    Information
}

public record DataMessage(string Description, RuleSeverity Severity);

public interface IDataMessageInfo
{
    IEnumerable<DataMessage> GetAllMessages();
}
