// Stands in for uFrame 1.x's attributes: [Inject] (read by the container) and the designer's markers (no effect).
using System;

/// <summary>Marks a property the container fills: by type, or by the registered name given.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
    public InjectAttribute() { }
    public InjectAttribute(string name) { Name = name; }
    public string Name { get; }
}

public class UFGroupAttribute : Attribute
{
    public UFGroupAttribute(string name) { }
}

public class UFToggleGroupAttribute : Attribute
{
    public UFToggleGroupAttribute(string name) { }
}

public class UFRequireInstanceMethodAttribute : Attribute
{
    public UFRequireInstanceMethodAttribute(string methodName) { }
}

public class DiagramInfoAttribute : Attribute
{
    public DiagramInfoAttribute(string diagramName) { }
}

namespace uFrame.Attributes
{
    public class UFGroupAttribute : global::UFGroupAttribute
    {
        public UFGroupAttribute(string name) : base(name) { }
    }

    public class DiagramInfoAttribute : global::DiagramInfoAttribute
    {
        public DiagramInfoAttribute(string diagramName) : base(diagramName) { }
    }
}
