/*
 * Records which view model the main view shows, together with the ItemContext that view model had
 * at the moment of capture. Equality requires the very same view model instance and the same
 * ItemContext reference. The == and != operators and GetHashCode follow that rule. IsSame compares
 * a record with a live view model, whose ItemContext may have changed since the record was taken.
 */
using System;
using ObvoRio.Helper;
using ObvoRio.ViewModels;

namespace ObvoRio.Models
{
    public class MainViewStatus : IEquatable<MainViewStatus>
    {
        public ViewModelBase ViewModel { get; private set; }

        public object ItemContext { get; private set; }

        public MainViewStatus(string viewMode, ViewModelBase viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            ViewModel = viewModel;
            // ItemContext is read once here. Later changes on the view model are not copied into
            // this record, so IsSame can see that the live context differs.
            ItemContext = viewModel.ItemContext;
        }

        public MainViewStatus(ViewModelBase viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            ViewModel = viewModel;
            ItemContext = viewModel.ItemContext;
        }

        /// <summary>
        /// Any argument that is not a ViewModelBase, including null, becomes null, so this overload
        /// throws ArgumentNullException for "viewModel".
        /// </summary>
        public MainViewStatus(object viewModel) : this(viewModel as ViewModelBase) { }

        public MainViewStatus(MainViewStatus other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            ViewModel = other.ViewModel;
            ItemContext = other.ItemContext;
        }

        public bool IsSame(ViewModelBase other)
        {
            if (other == null)
            {
                return false;
            }

            // ItemContext is typed as object, so == compares references. Two separately boxed 5s
            // therefore count as different contexts.
            return object.ReferenceEquals(ViewModel, other) && ItemContext == (other.ItemContext);
        }

        public bool IsSame(object other)
        {
            return IsSame(other as ViewModelBase);
        }

        #region IEquatable<MainViewStatus> Members

        public bool Equals(MainViewStatus other)
        {
            if (other == null)
            {
                return false;
            }

            // Uses the same reference rules as IsSame, but compares the two stored contexts rather
            // than a live one.
            return object.ReferenceEquals(ViewModel, other.ViewModel) && this.ItemContext == other.ItemContext;
        }

        #endregion

        public override bool Equals(object obj)
        {
            return Equals(obj as MainViewStatus);
        }

        public override int GetHashCode()
        {
            // Sums the hash codes of ViewModel and ItemContext, counting a null as 0. The sum can
            // overflow and wraps silently in the default unchecked context.
            int hashCode = 0;

            foreach (object item in new object[] { this.ViewModel, this.ItemContext })
            {
                if (item != null)
                {
                    hashCode += item.GetHashCode();
                }
            }

            return hashCode;
        }

        public static bool operator ==(MainViewStatus first, MainViewStatus second)
        {
            // The cast to object avoids recursing into this operator. Two nulls are equal; a null
            // and a non-null are not, because Equals returns false for a null argument.
            if ((object)first == null)
            {
                return (object)second == null;
            }
            else
            {
                return first.Equals(second);
            }
        }

        public static bool operator !=(MainViewStatus first, MainViewStatus second)
        {
            return !(first == second);
        }
    }
}
