/*
 * Builds a framework element of type T around a given data context.
 */
using System.Windows;

namespace ObvoRio.Composition
{
    public interface IFactory<out T> where T : FrameworkElement
    {
        T Create(object dataContext);
    }
}
