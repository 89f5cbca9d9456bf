// Stand-in for RootPro CAD's add-in API (RootPro CAD can't be had here): commands kept in memory.
namespace RootPro.RootProCAD.Command
{
    using RootPro.RootProCAD.Geometry;
    using System;
    using System.Collections.Generic;

    public enum ParameterItemType { Point }
    public enum CommandState { Normal }

    public delegate void CommandParameterChangedEventHandler(object sender, CommandParameterChangedEventArgs e);

    /// <summary>
    /// The host's commands; PickPoint is the user's pick for the running command.
    /// </summary>
    public class CommandManager
    {
        Command running;

        public Dictionary<string, Command> Commands { get; } = new Dictionary<string, Command>();

        public Command AddCommand(string name)
        {
            Command command = new Command();
            Commands[name] = command;
            return command;
        }

        public void RemoveCommand(string name)
        {
            Command command;
            if (Commands.TryGetValue(name, out command) && command == running)
                running = null;
            Commands.Remove(name);
        }

        public void ExecuteCommand(string name)
        {
            Commands.TryGetValue(name, out running);
        }

        public void PickPoint(Point2d point)
        {
            if (running != null)
                running.SetPoint(point);
        }
    }

    public class Command
    {
        public string Name { get; set; }
        public CommandParameterGroupCollection ParameterGroups { get; } = new CommandParameterGroupCollection();
        public event CommandParameterChangedEventHandler ParameterChanged;

        public ParameterItem GetParameterItemByID(int id)
        {
            CommandParameterGroup group = ParameterGroups.Find(g => g.Item.ID == id);
            return group == null ? null : group.Item;
        }

        internal void SetPoint(Point2d point)
        {
            CommandParameterGroup group = ParameterGroups.Find(g => g.Item is PointParameterItem);
            if (group == null)
                return;
            ((PointParameterItem)group.Item).Point = point;
            if (ParameterChanged != null)
                ParameterChanged(this, new CommandParameterChangedEventArgs { ParameterID = group.Item.ID });
        }
    }

    public class CommandParameterGroupCollection : List<CommandParameterGroup>
    {
        public CommandParameterGroup Add(ParameterItemType type, int id, string prompt)
        {
            CommandParameterGroup group = new CommandParameterGroup { Item = new PointParameterItem { ID = id, ParameterType = type } };
            Add(group);
            return group;
        }
    }

    public class CommandParameterGroup
    {
        public ParameterItem Item { get; set; }
    }

    public class ParameterItem
    {
        public int ID { get; set; }
        public ParameterItemType ParameterType { get; set; }
    }

    public class PointParameterItem : ParameterItem
    {
        public Point2d Point { get; set; }
    }

    public class CommandParameterChangedEventArgs : EventArgs
    {
        public int ParameterID { get; set; }
        public CommandState CommandState { get; set; }
    }
}
