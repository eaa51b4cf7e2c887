// Stand-in for Sharpnado.CollectionView: its XAML namespace (http://sharpnado.com), the CollectionView (one view
// per item of ItemsSource, made from ItemTemplate or the template its selector picks, remade when the items or the
// layout change, only its own when an item is replaced), DraggableViewCell, SizedDataTemplate and its
// ObservableRangeCollection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.CollectionView.RenderedViews")]

namespace Sharpnado.CollectionView.RenderedViews
{
    public enum CollectionViewLayout
    {
        Horizontal,
        Grid,
        Carousel,
        Vertical
    }

    public class CollectionLayoutChangedEventArgs : EventArgs
    {
        public CollectionLayoutChangedEventArgs(CollectionViewLayout listLayout)
        {
            ListLayout = listLayout;
        }

        public CollectionViewLayout ListLayout { get; }
    }

    // In XAML its content is the DataTemplate whose views it makes.
    [ContentProperty(nameof(Template))]
    public class SizedDataTemplate : DataTemplate
    {
        readonly TemplateBox box;

        public SizedDataTemplate() : this(new TemplateBox())
        {
        }

        SizedDataTemplate(TemplateBox box) : base(() => box.Template?.CreateContent())
        {
            this.box = box;
        }

        public DataTemplate Template
        {
            get => box?.Template;
            set => box.Template = value;
        }

        sealed class TemplateBox
        {
            public DataTemplate Template;
        }

        public SizedDataTemplate(Type type) : base(type)
        {
        }

        public SizedDataTemplate(Func<object> loadTemplate) : base(loadTemplate)
        {
        }
    }

    public class DraggableViewCell : ViewCell
    {
        public static readonly BindableProperty IsDraggableProperty = BindableProperty.Create(nameof(IsDraggable), typeof(bool), typeof(DraggableViewCell), true);

        public bool IsDraggable
        {
            get => (bool)GetValue(IsDraggableProperty);
            set => SetValue(IsDraggableProperty, value);
        }
    }

    public class CollectionView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CollectionView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CollectionView)bindable).OnItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CollectionView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CollectionView)bindable).MakeCells());

        public static readonly BindableProperty CollectionLayoutProperty = BindableProperty.Create(nameof(CollectionLayout), typeof(CollectionViewLayout), typeof(CollectionView), CollectionViewLayout.Vertical,
            propertyChanged: (bindable, oldValue, newValue) => ((CollectionView)bindable).OnCollectionLayoutChanged((CollectionViewLayout)newValue));

        public static readonly BindableProperty CollectionPaddingProperty = BindableProperty.Create(nameof(CollectionPadding), typeof(Thickness), typeof(CollectionView), default(Thickness),
            propertyChanged: (bindable, oldValue, newValue) => ((CollectionView)bindable).Padding = (Thickness)newValue);

        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(int), typeof(CollectionView), 0,
            propertyChanged: (bindable, oldValue, newValue) => ((CollectionView)bindable).Spacing = (int)newValue);

        public static readonly BindableProperty ScrollBeganCommandProperty = BindableProperty.Create(nameof(ScrollBeganCommand), typeof(ICommand), typeof(CollectionView), null);

        public static readonly BindableProperty ColumnCountProperty = BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(CollectionView), 0);

        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create(nameof(ItemHeight), typeof(double), typeof(CollectionView), 0d);

        public static readonly BindableProperty ViewCacheSizeProperty = BindableProperty.Create(nameof(ViewCacheSize), typeof(int), typeof(CollectionView), 0);

        public CollectionView()
        {
            Spacing = 0;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public CollectionViewLayout CollectionLayout
        {
            get => (CollectionViewLayout)GetValue(CollectionLayoutProperty);
            set => SetValue(CollectionLayoutProperty, value);
        }

        public Thickness CollectionPadding
        {
            get => (Thickness)GetValue(CollectionPaddingProperty);
            set => SetValue(CollectionPaddingProperty, value);
        }

        public int ItemSpacing
        {
            get => (int)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        public ICommand ScrollBeganCommand
        {
            get => (ICommand)GetValue(ScrollBeganCommandProperty);
            set => SetValue(ScrollBeganCommandProperty, value);
        }

        public int ColumnCount
        {
            get => (int)GetValue(ColumnCountProperty);
            set => SetValue(ColumnCountProperty, value);
        }

        public double ItemHeight
        {
            get => (double)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        public int ViewCacheSize
        {
            get => (int)GetValue(ViewCacheSizeProperty);
            set => SetValue(ViewCacheSizeProperty, value);
        }

        public event EventHandler<CollectionLayoutChangedEventArgs> CollectionLayoutChanging;

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnItemsChanged;
            }
            if (newItems is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnItemsChanged;
            }
            MakeCells();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A replaced item remakes only its own view, as the list's adapter rebinds only that row.
            if (e.Action == NotifyCollectionChangedAction.Replace && e.NewItems.Count == 1 && ItemsSource is IList items && Children.Count == items.Count && MakeCell(e.NewItems[0]) is View view)
            {
                Children.RemoveAt(e.NewStartingIndex);
                Children.Insert(e.NewStartingIndex, view);
                return;
            }
            MakeCells();
        }

        void OnCollectionLayoutChanged(CollectionViewLayout layout)
        {
            CollectionLayoutChanging?.Invoke(this, new CollectionLayoutChangedEventArgs(layout));
            MakeCells();
        }

        /// <summary>One view for each item, bound to the item.</summary>
        void MakeCells()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }
            foreach (var item in ItemsSource)
            {
                if (MakeCell(item) is View view)
                {
                    Children.Add(view);
                }
            }
        }

        View MakeCell(object item)
        {
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View;
            if (view == null)
            {
                return null;
            }
            if (ItemHeight > 0)
            {
                view.HeightRequest = ItemHeight;
            }
            view.BindingContext = item;
            return view;
        }
    }
}

namespace Sharpnado.CollectionView.ViewModels
{
    /// <summary>An ObservableCollection that adds many items with one change notice.</summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
