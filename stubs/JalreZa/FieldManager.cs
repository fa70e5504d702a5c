// Stand-in for the JalreZa framework (the maker's, not to be had here): a managed property's
// description.
namespace JalreZa.Business.FieldManager;

public interface IPropertyInfo
{
    string Name { get; }
}
