namespace Switcher.Visuals
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Text;

    /// <summary>
    /// Represents a visual which can render text, and resources within text, provided within
    /// a resource dictionary. Resources can be strings, bitmaps, or icons only. Text is always
    /// vertically aligned; the horizontal alignment is from <see cref="ContentVisual.Alignment"/>.
    /// </summary>
    public class RichTextVisual : ContentVisual
    {
        private Font _font;
        private Fill _fill;
        private string _text = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextVisual"/> class.
        /// </summary>
        public RichTextVisual()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextVisual"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        protected RichTextVisual(RichTextVisual source)
            : base(source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Font.Clone returns object, hence the cast. Each copy owns its own font because
            // Dispose disposes it.
            this._font = (Font)(source._font == null ? null : source._font.Clone());
            this._fill = (source._fill == null ? null : source._fill.Clone());
            this._text = source._text;
        }

        /// <summary>
        /// Gets or sets the font of the visual.
        /// </summary>
        /// <value>The font.</value>
        public Font Font
        {
            get { return this._font; }
            set { this._font = value; }
        }

        /// <summary>
        /// Gets or sets the foreground fill of the visual.
        /// </summary>
        /// <value>The fill.</value>
        public Fill Fill
        {
            get { return this._fill; }
            set { this._fill = value; }
        }

        /// <summary>
        /// Gets or sets the value of this <see cref="RichTextVisual"/>.
        /// </summary>
        /// <value>The value.</value>
        /// <exception cref="ArgumentNullException">Occurs if the value being set is null.</exception>
        public string Text
        {
            get { return this._text; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                this._text = value;
            }
        }

        /// <summary>
        /// Breaks the specified bounds up into chunks and measures the bounds.
        /// </summary>
        /// <param name="context">The context, which will not be null when called.</param>
        /// <param name="bounds">The maximum bounds to break the text up within, which will not be
        /// empty when called.</param>
        /// <param name="size">The output size of the content.</param>
        /// <returns>The array of chunks within the bounds.</returns>
        private Chunk[] Chunkify(RenderContext context, RectangleF bounds, out SizeF size)
        {
            size = SizeF.Empty;
            // Placeholders that resolve to strings are expanded first. The text they insert is
            // then split into words for wrapping like any other text, and only image and icon
            // placeholders stay as separate chunks below.
            string resolvedText = ResolveTextResources(this._text, context.Resources);

            List<Chunk> chunks = new List<Chunk>(5);

            PointF location = PointF.Empty;
            float lineHeight = 0;
            int lineFirstChunk = 0;

            for (int i = 0; i < resolvedText.Length;)
            {
                int newIndex = GetNextChunkIndex(resolvedText, i);
                object data;
                SizeF customSize = SizeF.Empty;

                if (IsResourceChunk(resolvedText, i, newIndex - i))
                {
                    string format;
                    data = ResolveResourceChunk(resolvedText, i, newIndex - i, context.Resources, out format);
                    if (format != null)
                        ParseChunkFormat(format, out customSize);
                }
                else
                {
                    data = resolvedText.Substring(i, newIndex - i);
                }

                string text = data as string;
                // A run of whitespace is collapsed to a single space. This includes line breaks,
                // so they never force a new line.
                if (text != null && char.IsWhiteSpace(text, 0))
                    data = " "; // only render one space
                Chunk lastCompatibleChunk = null;

                // A valid width,height format from the placeholder overrides the measured size of
                // its data.
                if (customSize.IsEmpty)
                    customSize = MeasureChunkData(context.Graphics, this._font, data);

                // A chunk wraps only when it would overflow and the line already holds at least
                // one chunk. A first chunk wider than bounds therefore stays on its line, and the
                // width can exceed bounds.Width.
                if (location.X + customSize.Width > bounds.Width && chunks.Count - lineFirstChunk > 0)
                {
                    // The finished line is centred before the position moves down. Its chunk range
                    // ends just before the chunk that triggered the wrap.
                    VerticallyCenterChunks(chunks, lineFirstChunk, chunks.Count - lineFirstChunk, lineHeight);

                    // implement word wrap: move to next line
                    location.X = 0;
                    location.Y += lineHeight;
                    lineHeight = 0;
                    lineFirstChunk = chunks.Count;
                }
                else
                {
                    // try to share chunks
                    Chunk previousChunk = (chunks.Count > 0 ? chunks[chunks.Count - 1] : null);
                    // Adjacent strings on the same line are merged into one chunk and re-measured
                    // together. The merged chunk has no overflow check of its own, because the
                    // wrap check above ran on the new text alone.
                    if (previousChunk != null && previousChunk.Bounds.Y == location.Y && previousChunk.Data is string)
                    {
                        if ((text = data as string) != null)
                        {
                            lastCompatibleChunk = previousChunk;
                            lastCompatibleChunk.Data = (string)lastCompatibleChunk.Data + text;
                            lastCompatibleChunk.Bounds = new RectangleF(lastCompatibleChunk.Bounds.Location, MeasureChunkData(context.Graphics, this._font, lastCompatibleChunk.Data));
                        }
                    }
                }

                if (lastCompatibleChunk == null)
                {
                    lastCompatibleChunk = new Chunk();
                    lastCompatibleChunk.Bounds = new RectangleF(location, customSize);
                    lastCompatibleChunk.Data = data;
                    chunks.Add(lastCompatibleChunk);
                }
                
                // The next chunk starts at the right edge of whichever chunk was just placed or
                // extended.
                location.X = lastCompatibleChunk.Bounds.Right;
                lineHeight = Math.Max(lineHeight, lastCompatibleChunk.Bounds.Height);

                size.Width = Math.Max(size.Width, location.X);

                i = newIndex;
            }

            // Total height is the top of the last line plus that line's height. Empty text gives
            // zero and leaves no chunks.
            size.Height = location.Y + lineHeight;

            // if this is the last line, center it
            VerticallyCenterChunks(chunks, lineFirstChunk, chunks.Count - lineFirstChunk, lineHeight);

            return chunks.ToArray();
        }

        /// <summary>
        /// Applies vertical centering to the specified chunk formatting.
        /// </summary>
        /// <param name="chunks">The chunks of the formatted text.</param>
        /// <param name="startIndex">The index of the first chunk in the line.</param>
        /// <param name="length">The number of chunks in the line.</param>
        /// <param name="lineHeight">The height of the line to center within.</param>
        private static void VerticallyCenterChunks(List<Chunk> chunks, int startIndex, int length, float lineHeight)
        {
            for (int i = startIndex; i < startIndex + length; i++)
            {
                RectangleF size = chunks[i].Bounds;
                // Bounds is a field of a class instance, so it can be assigned through chunks[i].
                // A chunk 10 tall on a 20 tall line is moved down by 5.
                chunks[i].Bounds.Y = size.Y + ((lineHeight - size.Height) / 2);
            }
        }

        /// <summary>
        /// Resolves the text resources within the specified text.
        /// </summary>
        /// <param name="text">The text, which will not be null when called.</param>
        /// <param name="resources">The resources, which will not be null when called.</param>
        /// <returns>The resolved text.</returns>
        private static string ResolveTextResources(string text, IDictionary<string, object> resources)
        {
            StringBuilder sb = new StringBuilder(text.Length);

            // Only resource chunks that resolve to strings are replaced. Unresolved placeholders,
            // images and icons are copied through unchanged, so Chunkify can resolve them again.
            for (int i = 0; i < text.Length; )
            {
                int newIndex = GetNextChunkIndex(text, i);
                bool appended = false;

                if (IsResourceChunk(text, i, newIndex - i))
                {
                    string format;
                    string replacement = ResolveResourceChunk(text, i, newIndex - i, resources, out format) as string;
                    if (replacement != null)
                    {
                        appended = true;
                        sb.Append(replacement);
                    }
                }

                if (!appended)
                    sb.Append(text, i, newIndex - i);

                i = newIndex;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Resolves the resource chunk if possible.
        /// </summary>
        /// <param name="text">The text where the chunk is located, which will not be null when called.</param>
        /// <param name="startIndex">The start of the chunk.</param>
        /// <param name="length">Length of the chunk.</param>
        /// <param name="resources">The resources, which will not be null when called.</param>
        /// <param name="format">The output format of the chunk, when returned.</param>
        /// <returns>
        /// The data, where a valid resource was matched.
        /// </returns>
        private static object ResolveResourceChunk(string text, int startIndex, int length, IDictionary<string, object> resources, out string format)
        {
            if (!IsResourceChunk(text, startIndex, length))
                throw new InvalidOperationException("Not a chunk");
            string resourceName;

            // parse the chunk format if there is one
            int formatColonIndex = text.IndexOf(':', startIndex, length);
            if (formatColonIndex == -1)
            {
                resourceName = text.Substring(startIndex + 1, length - 2);
                format = null;
            }
            else
            {
                resourceName = text.Substring(startIndex + 1, formatColonIndex - startIndex - 1);
                format = text.Substring(formatColonIndex + 1, startIndex + length - formatColonIndex - 2);
            }

            // Names are lowercased before lookup. Resource keys are therefore only found if they
            // were stored in lower case.
            resourceName = resourceName.ToLowerInvariant();
            object data;
            // A null value is treated as a missing resource. Other types are turned into text with
            // ToString.
            if (resources.TryGetValue(resourceName, out data) && data != null)
            {
                // only accept images, icons, and strings as valid resources
                if (!(data is string || data is Icon || data is Image))
                    data = data.ToString();
            }
            else
            {
                // just render the chunk as-is if we can't find any resource to substitute
                data = text.Substring(startIndex, length);
            }

            return data;
        }

        private static void ParseChunkFormat(string format, out SizeF customSize)
        {
            customSize = SizeF.Empty;
            int commaIndex = format.IndexOf(',');
            float width, height;

            // minimum of 1 letter per element and a comma
            if (commaIndex != -1 && commaIndex >= 1 && (format.Length - commaIndex - 1) >= 1
                && float.TryParse(format.Substring(0, commaIndex), out width)
                && float.TryParse(format.Substring(commaIndex + 1), out height)
                && width > 0 && height > 0)
            {
                customSize = new SizeF(width, height);
            }
        }


        /// <summary>
        /// Determines whether a particular location is a resource chunk, regardless of whether or not the resource wihtin
        /// it could be successfully resolved.
        /// </summary>
        /// <param name="text">The text to check within.</param>
        /// <param name="startIndex">The starting index of the chunk.</param>
        /// <param name="length">The legnth of the chunk.</param>
        /// <returns><c>true</c> if the location is a resource chunk, <c>false</c> if not.</returns>
        private static bool IsResourceChunk(string text, int startIndex, int length)
        {
            // At least three characters are needed, so "{}" is never a resource. A "{" with no
            // closing brace runs to the end of the text and also fails here.
            return (length >= 3 && text[startIndex] == '{' && text[startIndex + length - 1] == '}');
        }

        /// <summary>
        /// Gets the first index of the chunk ending that is starting at the current first index.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="currentFirstIndex">The index of the initial character of the chunk, which will not be
        /// out of range when called.</param>
        /// <returns>The first index one greater than the end of the chunk.</returns>
        private static int GetNextChunkIndex(string text, int currentFirstIndex)
        {
            // A chunk is a run of letters or digits, a brace group up to the first '}', a run of
            // whitespace, or any other single character. Every chunk is at least one character
            // long, so callers always advance.
            if (char.IsLetterOrDigit(text, currentFirstIndex))
            {
                for (int i = currentFirstIndex + 1; i < text.Length; i++)
                {
                    if (!char.IsLetterOrDigit(text, i))
                    {
                        return i;
                    }
                }
            }
            else if (text[currentFirstIndex] == '{')
            {
                for (int i = currentFirstIndex + 1; i < text.Length; i++)
                {
                    if (text[i] == '}')
                    {
                        return i + 1;
                    }
                }
            }
            else if (char.IsWhiteSpace(text, currentFirstIndex))
            {
                for (int i = currentFirstIndex + 1; i < text.Length; i++)
                {
                    if (!char.IsWhiteSpace(text, i))
                    {
                        return i;
                    }
                }
            }
            else
            {
                return currentFirstIndex + 1;
            }

            return text.Length;
        }

        /// <summary>
        /// Determines how long the specified data would take to render.
        /// </summary>
        /// <param name="graphics">The graphics, which will not be null when called.</param>
        /// <param name="font">The font, which will not be null when called.</param>
        /// <param name="data">The chunk data to render.</param>
        /// <returns>The size of the chunk data.</returns>
        private static SizeF MeasureChunkData(Graphics graphics, Font font, object data)
        {
            string text;
            Icon icon;
            Image image;

            if ((text = data as string) != null)
                return graphics.MeasureString(text, font);
            if ((icon = data as Icon) != null)
                return icon.Size;
            if ((image = data as Image) != null)
                return image.Size;

            throw new InvalidOperationException("Invalid chunk data type");
        }

        /// <summary>
        /// When implemented, gets the size of the content.
        /// </summary>
        /// <param name="context">The context, which will not be null when called.</param>
        /// <param name="bounds">The maximum bounds for the content, which will not be empty when called.</param>
        /// <param name="data">Set to any object that can be efficiently rendered.</param>
        /// <returns>
        /// The size of the content.
        /// </returns>
        protected override SizeF GetContentSize(RenderContext context, RectangleF bounds, out object data)
        {
            data = null;
            // Without a font or fill nothing can be measured or drawn. The empty size makes Render
            // skip the background too.
            if (this._font == null || this._fill == null)
                return SizeF.Empty;

            SizeF size;
            data = Chunkify(context, bounds, out size);

            return size;
        }

        /// <summary>
        /// When implemented, renders the visual.
        /// </summary>
        /// <param name="context">The context, which will not be null when called.</param>
        /// <param name="bounds">The bounds for the content, which will not be empty when called.</param>
        /// <param name="data">Data that was set by GetSize.</param>
        /// <exception cref="InvalidOperationException">Occurs if the <paramref name="data"/> is an
        /// unsupported type.</exception>
        protected override void RenderContent(RenderContext context, RectangleF bounds, object data)
        {
            if (this._font == null || this._fill == null || bounds.IsEmpty)
                return;

            using (Brush brush = this._fill.CreateBrush(bounds))
            {
                // The data must be the Chunk array built by GetContentSize during the same Render
                // call.
                foreach (Chunk chunk in (Chunk[])data)
                {
                    RectangleF chunkBounds = chunk.Bounds;
                    // Chunk bounds are relative to the content origin, so they are moved into the
                    // padded content bounds.
                    chunkBounds.Offset(bounds.Location);

                    string text;
                    Icon icon;
                    Image image;

                    if ((text = chunk.Data as string) != null)
                    {
                        TextRenderingHint? hint = null;

                        // enable anti-aliasing only for large font sizes, but maintain grid-fit alignment
                        if (this._font.SizeInPoints > 48)
                        {
                            // The previous hint is saved and restored after this chunk. Other
                            // drawing with this Graphics keeps its own hint.
                            hint = context.Graphics.TextRenderingHint;
                            context.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        }

                        context.Graphics.DrawString(text, this._font, brush, chunkBounds);

                        if (hint.HasValue)
                            context.Graphics.TextRenderingHint = hint.Value;
                    }
                    else if ((icon = chunk.Data as Icon) != null)
                    {
                        // DrawIcon takes integer bounds, so the floating-point rectangle is
                        // rounded.
                        context.Graphics.DrawIcon(icon, Rectangle.Round(chunkBounds));
                    }
                    else if ((image = chunk.Data as Image) != null)
                    {
                        context.Graphics.DrawImage(image, chunkBounds);
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid chunk data type");
                    }
                }
            }
        }

        /// <summary>
        /// Clones the visual.
        /// </summary>
        /// <returns>The clone, which will not be null.</returns>
        public override Visual Clone()
        {
            return new RichTextVisual(this);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The font is owned by this visual and is disposed with it, including fonts assigned
            // through the Font property.
            if (this._font != null)
            {
                this._font.Dispose();
                this._font = null;
            }

            base.Dispose(disposing);
        }

        private class Chunk
        {
            public object Data;
            public RectangleF Bounds;
        }

        #endregion
    }
}
