/*
 * Describes a taskbar item by an integer priority and a double precedence, a factory for its
 * element, and factories for its balloon tips.
 */
using ObvoRio.Composition;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace ObvoRio.Controls
{
    public interface ITaskbarItemDescription
    {
        Int32 Priority { get; }
        double Precedence { get; }
        IEnumerable<IFactory<FrameworkElement>> BalloonTipFactories { get; }
        IFactory<FrameworkElement> Factory { get; }
    }
}
