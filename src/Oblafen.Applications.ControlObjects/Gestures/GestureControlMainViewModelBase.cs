/*
 * Gathers keyboard gestures from the subclass's basic and page-switch lists and from the injected
 * controllers. It drops any whose key string was already seen and turns the rest into KeyBindings,
 * which it republishes through KeyBindingsChanged. Page-switch gestures push their page name onto
 * PageSwitch. The constructor calls both virtual list getters and LoadGestures, so overrides run
 * before a derived constructor body has run.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using Oblafen.Log;
using Oblafen.Log.Toast;
using Oblafen.Telemetry.Tracing;
using Oblafen.UI;
using Oblafen.ViewModels;

namespace Oblafen.Applications.ControlObjects.Gestures;

using ViewModels;

public abstract class GestureControlMainViewModelBase : DisposableViewModelBase, IAutoConfigurable
{
    protected readonly ILogger logger;
    protected readonly ITracing tracer;
    
    private readonly List<IGesture> basicGestures = [];
    private readonly List<IGesture> pageSwitchGestures = [];

    private readonly IEnumerable<IGestureController> gestureControllers = [];
    
    public List<KeyBinding> KeyBindings { get; private set; } = [];
    
    private readonly Subject<List<KeyBinding>> keyBindingsChangedSubject = new ();

    protected GestureControlMainViewModelBase(IEnumerable<IGestureController> gestureControllers)
    {
        logger = LoggerFactory.GetLogger(GetType());
        tracer = TracingFactory.GetTracer(GetType());
        
        this.gestureControllers = gestureControllers;
        
        // These overrides run inside the base constructor, so they must not rely on state that the
        // derived constructor body sets.
        basicGestures = LoadBasicGestures;
        pageSwitchGestures = LoadSwitchGestures;

        // Subject does not replay, so the emission made here during construction reaches no
        // subscriber; the first list can only be read through KeyBindings.
        LoadGestures();
    }
    
    private readonly Subject<string> pageSwitchSubject = new ();
    public IObservable<string> PageSwitch => pageSwitchSubject.AsObservable();
    protected virtual List<IGesture> LoadSwitchGestures => [];
    protected virtual List<IGesture> LoadBasicGestures => [];
    
    protected ControlGesture CreatePageSwitchGesture(string pageName, IEnumerable<Key> keys, ModifierKeys modifier)
    {
        return new ControlGesture(
            new RelayCommand(_ =>
            {
                // Each execution pushes the fixed page name to PageSwitch subscribers,
                // synchronously on the calling thread.
                pageSwitchSubject.OnNext(pageName);
            }),
            new MultiKeyGesture(keys, modifier)
        );
    }
    
    public IObservable<List<KeyBinding>> KeyBindingsChanged => keyBindingsChangedSubject.AsObservable();
    
    protected void LoadGestures()
    {
        using var span = tracer.Start("LoadGestures");
        
        // The same list instance is cleared and refilled, so every KeyBindingsChanged emission
        // hands out that one mutable instance.
        KeyBindings.Clear();
        
        // Concat is deferred, so each controller's Gestures is read only when the loop below
        // enumerates the sequence.
        var gestures = basicGestures.Concat(pageSwitchGestures);
        
        foreach (var gestureController in gestureControllers)
        {
            gestures = gestures.Concat(gestureController.Gestures);        
        }

        // Checking for duplicate gesture
        var gestureStrings = new HashSet<string>();
        var finalGestures = new HashSet<IGesture>();
        foreach (var gesture in gestures)
        {
            // The first gesture wins, in the order basic, page switch, then controllers. For
            // example, a controller's Ctrl+S after a basic Ctrl+S is dropped with a toast warning.
            // Gestures with no key gesture skip this check and are kept.
            if ((gesture.Gesture != null) && !gestureStrings.Add(gesture.GestureString))
            {
                logger.ToastWarning("Registration of gesture failed.", $"Duplicate gesture detected: {gesture.Gesture}");
                continue;
            
            }
            finalGestures.Add(gesture);
        }

        foreach (var gesture in finalGestures)
        {
            // A gesture without keys cannot become a KeyBinding, so it stays out of the list.
            if (gesture.Gesture == null)
            {
                continue;
            }

            KeyBindings.Add(
                new KeyBinding(
                    new RelayCommand( x =>
                    {
                        // The binding's own parameter is ignored, and the gesture's command always
                        // receives this view model.
                        gesture.Click.Execute(this);
                    }),
                    gesture.Gesture
                )
            );
        }
        
        keyBindingsChangedSubject.OnNext(KeyBindings);
    }
}
