// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;

namespace Sixx.Framework.GDK.Controls.Views
{
    /// <summary>
    /// A framed text box, its colours given as border, background and text. The text is broken
    /// into lines and pages that fit the bounds; with a CharacterDelay the letters of a page appear
    /// one by one, else the page shows at once on the next Update. Select on a shown page turns
    /// it, and on the last page runs the completed action.
    /// </summary>
    public class WindowedTextView : View
    {
        private const int Padding = 6;

        private readonly Action completed;
        private List<string[]> pages;
        private int pageIndex;
        private int shownCharacters;
        private int delayCount;
        private bool pageCompleteRaised;

        public WindowedTextView(SpriteFont font, Rectangle bounds, Color borderColor, Color backgroundColor, Color textColor)
            : this(font, bounds, borderColor, backgroundColor, textColor, null, null)
        {
        }

        public WindowedTextView(SpriteFont font, Rectangle bounds, Color borderColor, Color backgroundColor, Color textColor, Action completed, string text)
        {
            Font = font;
            Bounds = bounds;
            BackgroundColor = backgroundColor;
            BorderColor = borderColor;
            TextColor = textColor;
            this.completed = completed;
            DisplayText(text);
        }

        /// <summary>
        /// Fires once each time a page is fully shown.
        /// </summary>
        public event EventHandler PageComplete;

        public SpriteFont Font { get; }

        public Color BackgroundColor { get; set; }

        public Color BorderColor { get; set; }

        public Color TextColor { get; set; }

        public string Text { get; private set; }

        /// <summary>
        /// Updates between two letters; 0 shows a page at once.
        /// </summary>
        public int CharacterDelay { get; set; }

        public SoundEffect LetterSound { get; set; }

        public float LetterVolume { get; set; } = 1f;

        public SoundEffect PageSound { get; set; }

        public float PageVolume { get; set; } = 1f;

        private int PageLength => pages[pageIndex].Sum(line => line.Length);

        private bool IsPageShown => shownCharacters >= PageLength;

        public void UnhookPageCompleteEvents()
        {
            PageComplete = null;
        }

        /// <summary>
        /// Starts the text anew from its first page.
        /// </summary>
        public void DisplayText(string text)
        {
            Text = text ?? string.Empty;
            pages = Paginate(Text);
            pageIndex = 0;
            shownCharacters = 0;
            delayCount = 0;
            pageCompleteRaised = false;
        }

        private List<string[]> Paginate(string text)
        {
            var width = Bounds.Width - (2 * Padding);
            var linesPerPage = Math.Max(1, (Bounds.Height - (2 * Padding)) / Font.LineSpacing);
            var lines = new List<string>();
            foreach (var paragraph in text.Split('\n'))
            {
                var line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    var longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Font.MeasureString(longer).X > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = longer;
                    }
                }

                lines.Add(line);
            }

            return lines.Chunk(linesPerPage).ToList();
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            if (!IsPageShown)
            {
                if (CharacterDelay <= 0)
                {
                    shownCharacters = PageLength;
                }
                else if (++delayCount >= CharacterDelay)
                {
                    delayCount = 0;
                    shownCharacters++;
                    LetterSound?.Play(LetterVolume, 0f, 0f);
                }
            }
            else if (pressedKeys.Contains(KeyType.Select))
            {
                PageSound?.Play(PageVolume, 0f, 0f);
                if (pageIndex < pages.Count - 1)
                {
                    pageIndex++;
                    shownCharacters = 0;
                    pageCompleteRaised = false;
                }
                else
                {
                    completed?.Invoke();
                }

                return;
            }

            if (IsPageShown && !pageCompleteRaised)
            {
                pageCompleteRaised = true;
                PageComplete?.Invoke(this, EventArgs.Empty);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Pixel.Frame(spriteBatch, Bounds, BackgroundColor, BorderColor, 2);
            var remaining = shownCharacters;
            var position = new Vector2(Bounds.X + Padding, Bounds.Y + Padding);
            foreach (var line in pages[pageIndex])
            {
                if (remaining <= 0)
                {
                    break;
                }

                spriteBatch.DrawString(Font, line.Substring(0, Math.Min(line.Length, remaining)), position, TextColor);
                remaining -= line.Length;
                position.Y += Font.LineSpacing;
            }
        }
    }
}
