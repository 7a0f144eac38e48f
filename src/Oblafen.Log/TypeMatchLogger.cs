/*
 * Engines that ignore the level, module and message and react only when the leading args have the
 * given runtime types. They pass the typed values to a supplied action and then raise an event.
 * Three arities match one, two or three leading args, and any extra args are ignored. Exceptions
 * from the action or the handlers are caught and written to Trace, so they do not escape Log.
 */
using System;
using System.Diagnostics;

namespace Oblafen.Log
{
    public class TypeMatchLogger<T> : LoggerBase
    {
        private Action<T> onEventAction;

        public TypeMatchLogger(Action<T> onEventAction)
        {
            this.onEventAction = onEventAction;
        }

        public event EventHandler<T>? EventOccurred;

        public TypeMatchLogger() : this(_ => { }) { }

        public override void Log(Level level, string module, string message, object[] args)
        {
            // An is-pattern fails on null, so a null first arg never matches; for example,
            // Error("x", ex) matches TypeMatchLogger<Exception>.
            if (args.Length >= 1 && args[0] is T t)
            {
                try        // 单个异常不影响全局
                {
                    onEventAction(t);                // 执行自定义动作 
                    // If the action throws, the event is not raised for this entry.
                    EventOccurred?.Invoke(this, t);
                }
                catch (Exception e)  // 捕获所有异常
                {
                    Trace.WriteLine($"Exception occurred in {GetType().Name}: {e}");
                }
            }
        }        
    }


    public class TypeMatchLogger<T1, T2> : LoggerBase
    {
        private Action<T1, T2> onEventAction;

        public TypeMatchLogger(Action<T1, T2> onEventAction)
        {
            this.onEventAction = onEventAction;
        }

        /// <summary>
        /// Unlike the single-type version, handlers receive the whole args array rather than the
        /// typed values.
        /// </summary>
        public event EventHandler<object[]>? EventOccurred;

        public TypeMatchLogger() : this((_, _) => { }) { }

        public override void Log(Level level, string module, string message, object[] args)
        {
            // Types are checked by position: args [1, "a"] match TypeMatchLogger<int, string> but
            // not TypeMatchLogger<string, int>.
            if (args.Length >= 2 && args[0] is T1 t1 && args[1] is T2 t2 )
            {
                try        // 单个异常不影响全局
                {
                    onEventAction(t1, t2);                // 执行自定义动作 
                    EventOccurred?.Invoke(this, args);
                }
                catch (Exception e)  // 捕获所有异常
                {
                    Trace.WriteLine($"Exception occurred in {GetType().Name}: {e}");
                }
            }
        }
    }

    public class TypeMatchLogger<T1, T2, T3> : LoggerBase
    {
        private Action<T1, T2, T3> onEventAction;

        public TypeMatchLogger(Action<T1, T2, T3> onEventAction)
        {
            this.onEventAction = onEventAction;
        }

        public event EventHandler<object[]>? EventOccurred;

        public TypeMatchLogger() : this((_, _, _) => { }) { }

        public override void Log(Level level, string module, string message, object[] args)
        {
            // At least three args are required, and each is checked in order against T1, T2 and
            // T3.
            if (args.Length >= 3 && args[0] is T1 t1 && args[1] is T2 t2 && args[2] is T3 t3)
            {
                try        // 单个异常不影响全局
                {
                    onEventAction(t1, t2, t3);                // 执行自定义动作 
                    EventOccurred?.Invoke(this, args);
                }
                catch (Exception e)  // 捕获所有异常
                {
                    Trace.WriteLine($"Exception occurred in {GetType().Name}: {e}");
                }
            }
        }
    }
}
