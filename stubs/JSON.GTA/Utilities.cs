// Stand-in for the JSON.GTA host's utilities: worker threads, JSON and small extensions.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;

namespace JSON.GTA.Utilities
{
    public class ThreadProxyCallbackResult
    {
        public bool HasError { get { return Error != null; } }

        public Exception Error { get; internal set; }

        public object Result { get; internal set; }
    }

    public static class ThreadProxy
    {
        //在后台线程执行, 回到调用线程(UI)回调
        public static void Execute<TResult>(Func<TResult> work, Action<ThreadProxyCallbackResult> callback)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

            ThreadPool.QueueUserWorkItem(state =>
            {
                ThreadProxyCallbackResult result = new ThreadProxyCallbackResult();
                try
                {
                    result.Result = work();
                }
                catch (Exception e)
                {
                    result.Error = e;
                }

                dispatcher.BeginInvoke(callback, result);
            });
        }

        public static void Execute<T, TResult>(Func<T, TResult> work, T arg, Action<ThreadProxyCallbackResult> callback)
        {
            Execute(() => work(arg), callback);
        }
    }

    public enum SerializeType
    {
        MinimizationJson
    }

    public static class SerializeHelper
    {
        public static string Serialize<T>(T value, SerializeType type)
        {
            return JsonConvert.SerializeObject(value, Formatting.None);
        }
    }

    public static class Extensions
    {
        public static T As<T>(this object value)
        {
            return (T)value;
        }

        public static bool IsUIThread(this Application application)
        {
            return application.Dispatcher.CheckAccess();
        }
    }
}
