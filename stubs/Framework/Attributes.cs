// Stand-in for the CALRIBEX.LANVARO framework's model attributes (the host program, not to be had here).
// They only mark the model for the host; nothing in this stand-in reads them but VirtualModelMethod.

namespace CALRIBEX.LANVARO.Model.Attribute
{
    public enum Availability
    {
        View
    }

    public class AvailabilityAttribute : System.Attribute
    {
        public AvailabilityAttribute(Availability availability)
        {
        }
    }

    public class PersistedStateAttribute : System.Attribute
    {
    }

    public class PersistedPropertyAttribute : System.Attribute
    {
        public int Length { get; set; }
    }

    public class ModelContextImportAttribute : System.Attribute
    {
    }

    public class ArtworkAttribute : System.Attribute
    {
        public ArtworkAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class VirtualModelMethodAttribute : System.Attribute
    {
        public string GroupName { get; set; }

        public string InvokedMessage { get; set; }
    }
}
