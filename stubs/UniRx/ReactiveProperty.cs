// Stand-in for UniRx's ReactiveProperty<T> and ObservableExtensions.Subscribe (plain stand-in, not the real package):
// a new subscriber gets the current value at once, an equal value does not notify, notification is synchronous,
// Dispose completes the subscribers and ends notification.
using System;
using System.Collections.Generic;

namespace UniRx
{
	public class ReactiveProperty<T> : IObservable<T>, IDisposable
	{
		T value;
		bool isDisposed;
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();

		public ReactiveProperty() : this(default(T)) { }
		public ReactiveProperty(T v) { value = v; }

		public T Value
		{
			get { return value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
				this.value = value;
				if (isDisposed) return;
				foreach (var o in observers.ToArray()) o.OnNext(value);
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (isDisposed)
			{
				observer.OnCompleted();
				return new Unsubscriber(null);
			}
			observers.Add(observer);
			observer.OnNext(value);
			return new Unsubscriber(() => observers.Remove(observer));
		}

		public void Dispose()
		{
			if (isDisposed) return;
			isDisposed = true;
			var list = observers.ToArray();
			observers.Clear();
			foreach (var o in list) o.OnCompleted();
		}

		sealed class Unsubscriber : IDisposable
		{
			Action dispose;
			public Unsubscriber(Action dispose) { this.dispose = dispose; }
			public void Dispose() { var d = dispose; dispose = null; d?.Invoke(); }
		}
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new ActionObserver<T>(onNext));
		}

		sealed class ActionObserver<T> : IObserver<T>
		{
			readonly Action<T> onNext;
			public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
			public void OnNext(T v) { onNext(v); }
			public void OnError(Exception e) { throw e; }
			public void OnCompleted() { }
		}
	}
}
