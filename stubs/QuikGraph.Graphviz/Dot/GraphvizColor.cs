// Stand-in for QuikGraph.Graphviz.Dot.GraphvizColor: an RGBA colour, written as #RRGGBBAA.
namespace QuikGraph.Graphviz.Dot
{
    public readonly struct GraphvizColor
    {
        public GraphvizColor(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static GraphvizColor White => new GraphvizColor(255, 255, 255, 255);

        public static GraphvizColor Red => new GraphvizColor(255, 255, 0, 0);

        public override string ToString() => $"#{R:X2}{G:X2}{B:X2}{A:X2}";
    }
}
