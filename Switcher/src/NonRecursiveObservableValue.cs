namespace Switcher
{
   /// <summary>
   /// Rejects change events if an update is already under way
   /// </summary>
   /// <typeparam name="T">Type of underlying value</typeparam>
   public class NonRecursiveObservableValue<T> : ObservableValue<T>
   {
      #region Fields
      /// <summary>
      /// Count of changes in progress
      /// </summary>
      private int _changing;
      #endregion Fields

      #region Constructors
      /// <summary>
      /// Constructor
      /// </summary>
      public NonRecursiveObservableValue()
      { }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="initialValue">Intial value</param>
      public NonRecursiveObservableValue(T initialValue)
            : base(initialValue)
      { }
      #endregion Constructors

      #region Methods
      /// <summary>
      /// Notify clients that the value has changed, or prevent the change
      /// but only if an update was not already under way.
      /// </summary>
      /// <param name="e">Change which is about to happen</param>
      protected override void OnChanging(CancelObservableValueEventArgs<T> e)
      {
         // Any nested change that arrives while one is under way is cancelled instead of being
         // raised.
         if (_changing >= 1)
         {
            e.Cancel = true;
         }
         else
         {
            // The count is raised before handlers run, so a change made from inside a handler is
            // refused.
            ++_changing;
            try
            {
               base.OnChanging(e);
            }
            catch
            {
               // A throwing handler stops the change, so it counts as cancelled.
               e.Cancel = true;
               throw;
            }
            finally
            {
               // Only a cancelled change lowers the count here; an accepted one keeps it raised
               // until OnChanged.
               if (e.Cancel)
               {
                  --_changing;
               }
            }
         }
      }

      /// <summary>
      /// Notify clients that a value has changed
      /// </summary>
      /// <param name="e">Change which has just been made</param>
      protected override void OnChanged(ObservableValueEventArgs<T> e)
      {
         try
         {
            base.OnChanged(e);
         }
         finally
         {
            // The matching decrement for an accepted change runs even if a Changed handler throws.
            --_changing;
         }
      }

      #endregion Methods
   }
}
