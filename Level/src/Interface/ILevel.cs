/*
 * Loading a level either by its number or by its name.
 */
namespace Level.Interface
{
    public interface ILevel
    {
        void LoadLevel(int numberOfLevel);

        void LoadLevel(string levelName);
    }
}
