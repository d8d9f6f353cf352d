/*
 * Describes a workflow component by name, Guid and an asynchronous-run flag, all set by the
 * constructor.
 */
using System;

namespace CYVIVEX.Interface
{
    public class InterfaceComponentWorkflow : InterfaceComponent
    {
        public InterfaceComponentWorkflow(string name, Guid uid, bool async)
        {
            this.Name = name;
            this.UID = uid;
            this.RunAsync = async;
        }

        public string Name { get; set; }
        public Guid UID { get; set; }
        public bool RunAsync { get; set; }

        public override string ToString()
        {
            // Only the name is shown, so components with equal names print alike.
            return Name;
        }
    }
}
