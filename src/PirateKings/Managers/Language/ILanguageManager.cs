/*
 * Declares access to the share texts as a single ShareGameLocalizedData object.
 */
namespace PirateKings.Managers.Language
{
    public interface ILanguageManager
    {
        ShareGameLocalizedData ShareGameLocalizedData { get; }
    }
}
