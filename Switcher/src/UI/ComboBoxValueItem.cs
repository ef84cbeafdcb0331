namespace Switcher.UI
{
  using System;

  /// <summary>
  /// Pairs display text with a value for list controls; the text is never null, while the value may
  /// be null or default.
  /// </summary>
  public class ComboBoxValueItem<T>
  {
    private readonly string _text;
    private readonly T _value;

    /// <summary>Initializes a new instance of <see cref="ComboBoxValueItem{T}"/>.</summary>
    /// <exception cref="ArgumentNullException">
    /// text is <see langword="null"/>.
    /// </exception>
    public ComboBoxValueItem(string text, T value)
    {
      if (text == null)
      {
        throw new ArgumentNullException("text");
      }

      _text = text;
      _value = value;
    }

    /// <summary>Gets the item text.</summary>
    public string Text
    {
      get { return _text; }
    }

    /// <summary>Gets the item value.</summary>
    public T Value
    {
      get { return _value; }
    }

    /// <summary>
    /// List controls show ToString, so the item displays its text rather than the value.
    /// </summary>
    public override string ToString()
    {
      return _text;
    }
  }
}
