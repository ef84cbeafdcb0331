using System;
using System.Collections.Generic;

namespace Switcher
{
   /// <summary>
   /// A value that tells its observers before and after it changes
   /// </summary>
   /// <typeparam name="T">Type of underlying value</typeparam>
   public class ObservableValue<T>
   {
      #region Fields
      private T _value;
      private readonly T _defaultValue;
      private readonly IEqualityComparer<T> _comparer;
      #endregion Fields

      #region Constructors
      /// <summary>
      /// Constructor
      /// </summary>
      public ObservableValue()
            : this(default(T))
      { }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="initialValue">Intial value, also the value that Reset returns to</param>
      public ObservableValue(T initialValue)
            : this(initialValue, EqualityComparer<T>.Default)
      { }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="initialValue">Intial value, also the value that Reset returns to</param>
      /// <param name="comparer">Decides whether a new value differs from the current one</param>
      public ObservableValue(T initialValue, IEqualityComparer<T> comparer)
      {
         _value = initialValue;
         _defaultValue = initialValue;
         _comparer = comparer;
      }
      #endregion Constructors

      #region Events
      /// <summary>
      /// Raised before the value changes; a handler may cancel the change
      /// </summary>
      public event Action<CancelObservableValueEventArgs<T>> Changing;

      /// <summary>
      /// Raised after the value has changed
      /// </summary>
      public event Action<ObservableValueEventArgs<T>> Changed;
      #endregion Events

      #region Properties
      /// <summary>
      /// Current value; setting a value equal to the current one changes nothing
      /// </summary>
      public T Value
      {
         get { return _value; }
         set
         {
            T oldValue = _value;
            if (_comparer.Equals(oldValue, value))
            {
               return;
            }
            CancelObservableValueEventArgs<T> e = new CancelObservableValueEventArgs<T>(oldValue, value);
            OnChanging(e);
            if (e.Cancel)
            {
               return;
            }
            _value = value;
            OnChanged(new ObservableValueEventArgs<T>(oldValue, value));
         }
      }

      /// <summary>
      /// The value given at construction
      /// </summary>
      public T DefaultValue
      {
         get { return _defaultValue; }
      }
      #endregion Properties

      #region Methods
      /// <summary>
      /// Returns to the default value
      /// </summary>
      public void Reset()
      {
         Value = _defaultValue;
      }

      /// <summary>
      /// Notify clients that the value is about to change
      /// </summary>
      /// <param name="e">Change which is about to happen</param>
      protected virtual void OnChanging(CancelObservableValueEventArgs<T> e)
      {
         Action<CancelObservableValueEventArgs<T>> handler = Changing;
         if (handler != null)
         {
            handler(e);
         }
      }

      /// <summary>
      /// Notify clients that a value has changed
      /// </summary>
      /// <param name="e">Change which has just been made</param>
      protected virtual void OnChanged(ObservableValueEventArgs<T> e)
      {
         Action<ObservableValueEventArgs<T>> handler = Changed;
         if (handler != null)
         {
            handler(e);
         }
      }
      #endregion Methods
   }

   /// <summary>
   /// Describes a change of an observable value
   /// </summary>
   public class ObservableValueEventArgs<T> : EventArgs
   {
      public ObservableValueEventArgs(T oldValue, T newValue)
      {
         OldValue = oldValue;
         NewValue = newValue;
      }

      public T OldValue { get; private set; }

      public T NewValue { get; private set; }
   }

   /// <summary>
   /// Describes a change of an observable value that has not happened yet and can be cancelled
   /// </summary>
   public class CancelObservableValueEventArgs<T> : ObservableValueEventArgs<T>
   {
      public CancelObservableValueEventArgs(T oldValue, T newValue)
            : base(oldValue, newValue)
      { }

      public bool Cancel { get; set; }
   }

   /// <summary>
   /// Describes a change of one item of a list of values
   /// </summary>
   public class ObservableIndexedValueEventArgs<T> : ObservableValueEventArgs<T>
   {
      public ObservableIndexedValueEventArgs(T oldValue, T newValue, int index)
            : base(oldValue, newValue)
      {
         Index = index;
      }

      public int Index { get; private set; }
   }
}
