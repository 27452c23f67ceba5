 
using System.Windows.Forms;

namespace OblaVo.Bacchus.NewCommonInterfaces
{
    /// <summary>
    /// Represents a type that performs the interface action on a module
    /// or screen that is linked-to from the Access Tile
    /// </summary>
    public interface ITile
    {

        /// <summary>
        /// The expandable section the launch pad displays for this tile.
        /// </summary>
        IExpandSectionSimple ModuleButton { get; }

        void BeginInit();

        void EndInit();

        void InitData();

        void InitMetrics();

        void PreferencesChanged();
    }

    public interface ITokenCustomiser
    {
        /// <summary>
        /// Returns tokenFormat with every token replaced by its resolved value.
        /// </summary>
        string ResolveAllTokens(string tokenFormat);
    }
 }
