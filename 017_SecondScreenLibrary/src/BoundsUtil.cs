/*
 * The split layouts of a screen area and their regions, numbered from 1 in reading order.
 */
using System;
using System.Collections.Generic;
using Rectangle = System.Windows.Rect;

namespace SecondScreenLibrary
{
    enum BoundsType
    {
        /// <summary>No layout: no region.</summary>
        None = 0,
        /// <summary>The whole area.</summary>
        Single,
        /// <summary>Two columns.</summary>
        Dual,
        /// <summary>Three columns.</summary>
        Triple,
        /// <summary>Two columns of two rows.</summary>
        Quad,
        /// <summary>The left half, then the right half in two columns of two rows.</summary>
        Penta
    }

    class BoundsUtil
    {
        private BoundsUtil() { }

        /// <summary>
        /// The type of a name; an unknown name gives None.
        /// </summary>
        public static BoundsType GetType(string name)
        {
            BoundsType type;
            return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(BoundsType), type) ? type : BoundsType.None;
        }

        public static int GetCount(BoundsType type)
        {
            return Calculate(type, new Rectangle(0, 0, 1, 1)).Count;
        }

        public static List<Rectangle> Calculate(BoundsType type, Rectangle area)
        {
            var regions = new List<Rectangle>();
            switch (type)
            {
                case BoundsType.Single:
                    regions.Add(area);
                    break;
                case BoundsType.Dual:
                    regions.AddRange(Grid(area, 2, 1));
                    break;
                case BoundsType.Triple:
                    regions.AddRange(Grid(area, 3, 1));
                    break;
                case BoundsType.Quad:
                    regions.AddRange(Grid(area, 2, 2));
                    break;
                case BoundsType.Penta:
                    var halves = Grid(area, 2, 1);
                    regions.Add(halves[0]);
                    regions.AddRange(Grid(halves[1], 2, 2));
                    break;
            }
            return regions;
        }

        /// <summary>Columns by rows of equal cells, row by row.</summary>
        private static List<Rectangle> Grid(Rectangle area, int columns, int rows)
        {
            var cells = new List<Rectangle>();
            double width = area.Width / columns, height = area.Height / rows;
            for (int row = 0; row < rows; row++)
                for (int column = 0; column < columns; column++)
                    cells.Add(new Rectangle(area.X + column * width, area.Y + row * height, width, height));
            return cells;
        }
    }
}
