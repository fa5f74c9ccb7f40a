// Stand-in for CocosSharp (not served by any registry): its value types, labels, sprites and
// sprite sheets. Nothing is drawn; the types hold what the game sets and reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Linq;

namespace CocosSharp
{
    public struct CCPoint
    {
        public float X;
        public float Y;

        public CCPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static CCPoint operator +(CCPoint a, CCPoint b) => new CCPoint(a.X + b.X, a.Y + b.Y);
        public static CCPoint operator -(CCPoint a, CCPoint b) => new CCPoint(a.X - b.X, a.Y - b.Y);
        public static CCPoint operator *(CCPoint a, float f) => new CCPoint(a.X * f, a.Y * f);
    }

    public struct CCColor3B
    {
        public byte R;
        public byte G;
        public byte B;

        public CCColor3B(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public static readonly CCColor3B Black = new CCColor3B(0, 0, 0);
        public static readonly CCColor3B White = new CCColor3B(255, 255, 255);
        public static readonly CCColor3B Gray = new CCColor3B(166, 166, 166);
        public static readonly CCColor3B Blue = new CCColor3B(0, 0, 255);
        public static readonly CCColor3B Red = new CCColor3B(255, 0, 0);
        public static readonly CCColor3B Magenta = new CCColor3B(255, 0, 255);
    }

    public class CCEvent
    {
    }

    /// <summary>
    /// One finger: where it is now and where it was at the previous report.
    /// </summary>
    public class CCTouch
    {
        public CCPoint Location { get; private set; }
        public CCPoint PreviousLocation { get; private set; }
        public CCPoint Delta => Location - PreviousLocation;

        public CCTouch(float x, float y)
        {
            Location = PreviousLocation = new CCPoint(x, y);
        }

        public void MoveTo(float x, float y)
        {
            PreviousLocation = Location;
            Location = new CCPoint(x, y);
        }
    }

    public class CCSpriteFrame
    {
        public string TextureFilename { get; }

        public CCSpriteFrame(string textureFilename)
        {
            TextureFilename = textureFilename;
        }
    }

    /// <summary>
    /// A sprite sheet: one frame for each key of the "frames" dictionary of a .plist file, read
    /// from the app's Content folder.
    /// </summary>
    public class CCSpriteSheet
    {
        public List<CCSpriteFrame> Frames { get; } = new List<CCSpriteFrame>();

        public CCSpriteSheet(string fileName)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Content", fileName);
            var root = XDocument.Load(path).Root.Element("dict");
            var frames = root.Elements("key").First(k => k.Value == "frames").ElementsAfterSelf("dict").First();
            foreach (var key in frames.Elements("key"))
            {
                Frames.Add(new CCSpriteFrame(key.Value));
            }
        }
    }

    public class CCSprite : CCNode
    {
        public CCSpriteFrame SpriteFrame { get; set; }

        public CCSprite()
        {
        }

        public CCSprite(CCSpriteFrame frame)
        {
            SpriteFrame = frame;
        }
    }

    public enum CCLabelFormat
    {
        SystemFont
    }

    public class CCLabel : CCNode
    {
        public string Text { get; set; }

        public CCLabel(string text, string fontName, float fontSize, CCLabelFormat format)
        {
            Text = text;
        }
    }
}
