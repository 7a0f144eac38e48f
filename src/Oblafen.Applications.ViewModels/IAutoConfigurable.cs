namespace Oblafen.Applications.ViewModels;

/// <summary>
/// Marks a class that RegisterAutoConfigurables registers; without a lifetime marker it is
/// transient.
/// </summary>
public interface IAutoConfigurable {
}

/// <summary>
/// Registered as a singleton.
/// </summary>
public interface ISingletonAutoConfigurable : IAutoConfigurable {
}

/// <summary>
/// Registered as scoped.
/// </summary>
public interface IScopedAutoConfigurable : IAutoConfigurable {
}
