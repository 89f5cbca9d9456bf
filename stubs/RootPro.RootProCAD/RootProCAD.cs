// Stand-in for RootPro CAD's add-in API (RootPro CAD can't be had here): an in-memory host.
namespace RootPro.RootProCAD
{
    using RootPro.RootProCAD.Command;
    using RootPro.RootProCAD.Geometry;
    using RootPro.RootProCAD.UI;
    using System.Collections.Generic;

    /// <summary>
    /// The add-in's base class; Load and Unload are the host's part.
    /// </summary>
    public abstract class ApplicationEntryPoint
    {
        public ToolBarCollection ToolBars { get; private set; }
        public CommandManager CommandManager { get; private set; }
        public Document ActiveDocument { get; private set; }

        protected abstract string PrimaryCookie { get; }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnShutdown()
        {
        }

        public void Load(ToolBarCollection toolBars, CommandManager commandManager, Document document)
        {
            ToolBars = toolBars;
            CommandManager = commandManager;
            ActiveDocument = document;
            FinishInitialization();
        }

        public void Unload()
        {
            OnShutdown();
        }
    }

    public class Document
    {
        public Drawing CurrentDrawing { get; } = new Drawing();
    }

    public class Drawing
    {
        public ShapeCollection Shapes { get; } = new ShapeCollection();
    }

    public class ShapeCollection : List<TextShape>
    {
        public TextShape AddText(string text, Point2d point, double angle)
        {
            TextShape shape = new TextShape { Text = text, Point = point, Angle = angle };
            Add(shape);
            return shape;
        }
    }

    public class TextShape
    {
        public string Text { get; set; }
        public Point2d Point { get; set; }
        public double Angle { get; set; }
    }
}

namespace RootPro.RootProCAD.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
