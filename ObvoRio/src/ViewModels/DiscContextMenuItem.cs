/*
 * A bindable context-menu entry that carries a name, its own index and its parent's index, plus an
 * active flag and a tooltip. Enable and execute behavior comes from callbacks that are exposed
 * through ItemCommand.
 */
using System;
using System.Windows;
using System.Windows.Input;

using EvdaZa;
using EvdaZa.Helper;
using ObvoRio.Models;

namespace ObvoRio.ViewModels
{
    public class DiscContextMenuItem : ViewModelBase
    {     
        public DiscContextMenuItem(string name, int index, int parentIndex)
        {
            ItemName = name;
            ItemIndex = index;
            ParentIndex = parentIndex;
        }

        /// <summary>
        /// Supplied by the menu's owner and copied into each command that ItemCommand creates.
        /// </summary>
        public Func<object, bool> CanExecuteCallback { get; set; }
        public Action<object> ExecuteCallback { get; set; }
        public int ParentIndex { get; set; }
        public int ItemIndex { get; set; }
        public string ItemName { get; set; }

        public static readonly DependencyProperty IsActiveItemProperty =
            DependencyProperty.Register("IsActiveItem", typeof (bool),
                                        typeof (DiscContextMenuItem));

        public bool IsActiveItem
        {
            get { return (bool) GetValue(IsActiveItemProperty); }
            set { SetValue(IsActiveItemProperty, value); }
        }

        public static readonly DependencyProperty ToolTipProperty =
           DependencyProperty.Register("ToolTip", typeof(string),
                                       typeof(DiscContextMenuItem));

        public string ToolTip
        {
            get { return (string)GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }

        /// <summary>
        /// Builds a new command on every read from the callbacks as they are at that moment.
        /// Callbacks assigned later only affect commands fetched afterwards.
        /// </summary>
        public ICommand ItemCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = CanExecuteCallback,
                    ExecuteCallback = ExecuteCallback
                };
            }
        }       
        }
}
