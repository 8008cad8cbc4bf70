/*
 * Applies a change in place to a loaded XML persistence document.
 */
using System.Xml.Linq;

namespace VisuNetCC4.PersistenceVersioning
{
    public interface IPersistenceVersionConverter
    {
        void UpdatePersistence(XDocument doc);
    }
}
