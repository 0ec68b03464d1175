// Heaviside Creations のフレームワーク (HeavisideCreations.ServiceLocator) のスタンドインです。
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace HeavisideCreations
{
    /// <summary>
    /// 型ごとにサービスを登録し、取り出します。
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> s_Services = new();
        private static readonly Subject<Type> s_Registered = new();

        /// <summary>
        /// 登録します。戻り値を破棄すると登録を解除します。
        /// </summary>
        public static IDisposable Register<T>(T service)
        {
            s_Services[typeof(T)] = service;
            s_Registered.OnNext(typeof(T));
            return Disposable.Create(() =>
            {
                if (s_Services.TryGetValue(typeof(T), out var current) && ReferenceEquals(current, service))
                {
                    s_Services.Remove(typeof(T));
                }
            });
        }

        /// <summary>
        /// 登録されたサービスを返します。登録がなければ null です。
        /// </summary>
        public static T Resolve<T>()
        {
            return s_Services.TryGetValue(typeof(T), out var service) ? (T)service : default;
        }

        /// <summary>
        /// 登録済みなら今、そうでなければ登録された時にサービスを発行します。
        /// </summary>
        public static IObservable<T> ResolveAsync<T>()
        {
            return Observable.Defer(() => s_Services.ContainsKey(typeof(T))
                ? Observable.Return(Resolve<T>())
                : s_Registered.Where(type => type == typeof(T)).Take(1).Select(_ => Resolve<T>()));
        }
    }
}
