// Stand-in for the CarouselView.FormsPlugin package, which NuGet does not serve here.
// It shows the template's content for the item at Position and raises PositionSelected when Position changes.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
	public class PositionSelectedEventArgs : EventArgs
	{
	}

	public class CarouselViewControl : ContentView
	{
		IEnumerable itemsSource;
		DataTemplate itemTemplate;
		int position;

		public event EventHandler<PositionSelectedEventArgs> PositionSelected;

		public int InterPageSpacing { get; set; }
		public bool ShowIndicators { get; set; }

		public IEnumerable ItemsSource
		{
			get { return itemsSource; }
			set { itemsSource = value; ShowItem(); }
		}

		public DataTemplate ItemTemplate
		{
			get { return itemTemplate; }
			set { itemTemplate = value; ShowItem(); }
		}

		public int Position
		{
			get { return position; }
			set
			{
				if (position == value)
					return;
				position = value;
				ShowItem();
				PositionSelected?.Invoke(this, new PositionSelectedEventArgs());
			}
		}

		void ShowItem()
		{
			if (itemsSource == null || itemTemplate == null)
				return;
			var item = itemsSource.Cast<object>().ElementAtOrDefault(position);
			if (item == null)
				return;
			var view = (View)itemTemplate.CreateContent();
			view.BindingContext = item;
			Content = view;
		}
	}
}
