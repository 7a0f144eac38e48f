/*
 * Stores show or hide choices for the parts of the main view as WPF Visibility values, together
 * with a list of values a view can offer for choosing. Every getter reads a nullable Visibility
 * and falls back to Visible when nothing is stored, so each part shows until it is explicitly
 * changed. Property names are the storage keys, so renaming one makes its stored choice
 * unreachable.
 */
using System.Collections.Generic;
using System.Windows;
using Oblafen.Collections;
using Oblafen.Applications.Settings;

namespace ComGuruTerminal.Settings;

public sealed class MainViewSettings : SettingsBase {
    public MainViewSettings(ISettingsService<MainViewSettings> settingsService) : base(settingsService: settingsService) {
    }

    /// <summary>
    /// Enum.GetValues yields Visible, Hidden and Collapsed; Without is applied to them with Hidden,
    /// and the result is computed once per instance.
    /// </summary>
    public IEnumerable<Visibility> Visibilities { get; } = Enum.GetValues<Visibility>()
                                                              .Without(Visibility.Hidden);

    public Visibility VirtualDeviceVisibility {
        // Reading as nullable tells an absent value apart from a stored one, since Visible is the
        // enum's zero value and a plain Get<Visibility> could not distinguish the two.
        get => Get<Visibility?>(name: nameof(VirtualDeviceVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(VirtualDeviceVisibility));
    }

    public Visibility HexadecimalVisibility {
        get => Get<Visibility?>(name: nameof(HexadecimalVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(HexadecimalVisibility));
    }

    public Visibility TimersVisibility {
        get => Get<Visibility?>(name: nameof(TimersVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(TimersVisibility));
    }

    public Visibility MacrosVisibility {
        get => Get<Visibility?>(name: nameof(MacrosVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(MacrosVisibility));
    }

    /// <summary>
    /// The name is kept exactly as is because it is also the key under which this choice is stored.
    /// </summary>
    public Visibility AutoesponseVisibility {
        get => Get<Visibility?>(name: nameof(AutoesponseVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(AutoesponseVisibility));
    }

    public Visibility FilePlayerVisibility {
        get => Get<Visibility?>(name: nameof(FilePlayerVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(FilePlayerVisibility));
    }

    public Visibility DashboardVisibility {
        get => Get<Visibility?>(name: nameof(DashboardVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(DashboardVisibility));
    }

    public Visibility LogVisibility {
        get => Get<Visibility?>(name: nameof(LogVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(LogVisibility));
    }

    public Visibility ToastsVisibility {
        get => Get<Visibility?>(name: nameof(ToastsVisibility)) ?? Visibility.Visible;
        set => Set(value: value,
                   name:  nameof(ToastsVisibility));
    }
}
