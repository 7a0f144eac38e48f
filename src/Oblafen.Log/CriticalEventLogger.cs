/*
 * Reacts only to Critical entries by running a supplied action and then raising
 * CriticalEventOccured; other levels, the module and the message are ignored.
 */
using System;

namespace Oblafen.Log
{
    public sealed class CriticalEventLogger : LoggerBase
    {

        private Action onEventAction;

        public CriticalEventLogger(Action onEventAction)
        {
            this.onEventAction = onEventAction;
        }

        public event EventHandler? CriticalEventOccured;

        /// <summary>
        /// 默认行为为空动作
        /// </summary>
        public CriticalEventLogger() : this(() => { }) { }


        public override void Log(Level level, string module, string message, object[] args)
        {
            if (level == Level.Critical)
            {
                // The action runs before the event handlers; if it throws, the event is not raised
                // and the exception propagates out of Log to the caller.
                onEventAction.Invoke();                // 执行自定义动作 
                CriticalEventOccured?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
