/*
 * Lays out an ItemsControl's items as a grid of equal-sized cells. The grid wraps into as many
 * columns as the width allows, creates containers only for rows near the view, and scrolls
 * vertically by translating the whole panel. MeasureOverride first finds a cell size, from
 * ItemWidth/ItemHeight or from the first container that reports a positive size. It then uses
 * CalculateExtent, UpdateScrollInfo and GetVisibleRange to turn the offset, viewport and column
 * count into the range of item indexes to generate. ArrangeOverride places each realized container
 * at its row and column within the full extent, and SetVerticalOffset moves the RenderTransform so
 * the scrolled rows show in the viewport. After each measure a ContextIdle callback removes
 * containers that fell out of range; with directional keyboard navigation on, one extra row on
 * each side and the first and last rows of the list stay realized.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using EvnoTec.Private.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// 提供一个虚拟化的控件，允许多行，并且随着窗体大小的改变，调整列数。
    /// 支持键盘操作及virtualizing by pages.
    /// </summary>
    class VirtualizingWrapPanel : VirtualizingPanel, IScrollInfo
    {
        /// <summary>
        /// Applied as the panel's RenderTransform; SetVerticalOffset sets its Y to minus the
        /// offset, so scrolling shifts all arranged children together instead of arranging them
        /// again.
        /// </summary>
        private TranslateTransform mRenderTransform = new TranslateTransform();
        /// <summary>
        /// Full content size from CalculateExtent: columns times cell width by rows times cell
        /// height, reported to the ScrollViewer as ExtentWidth and ExtentHeight.
        /// </summary>
        private Size mExtent = new Size(0, 0);
        /// <summary>
        /// Size last passed to UpdateScrollInfo, with an infinite height replaced by the extent
        /// height; its height bounds the visible rows and the offset clamp.
        /// </summary>
        private Size mViewport = new Size(0, 0);
        /// <summary>
        /// Pixel step for line and mouse-wheel scrolling, also used as the fallback cell width and
        /// height when no measured child has a positive size.
        /// </summary>
        private const double scrollLineOffset = 24;
        private ScrollViewer mOwnerScrollViewer;
        private bool mbCanHScroll = false;
        private bool mbCanVScroll = false;
        /// <summary>
        /// Only Y is assigned in this class; X keeps its default of zero.
        /// </summary>
        private Point mOffset;
        /// <summary>
        /// Cell size every container is measured and arranged with; written through
        /// MeasuredItemSize, so positive ItemWidth and ItemHeight values win over measured ones.
        /// </summary>
        private Size mMeasuredItemSize = new Size(0, 0);
        private Size mMeasuredSize = new Size(0, 0);
        /// <summary>
        /// First item of the top row at the last user scroll; when the extent changes,
        /// UpdateScrollInfo scrolls back to that item's row so the same items stay at the top after
        /// the column count changes.
        /// </summary>
        private int mnFirstVisibleItemIndex = 0;
        /// <summary>
        /// Column count written by CalculateExtent, never below 1 there; used to convert between
        /// item indexes and rows.
        /// </summary>
        private int mnChildrenPerRow = 0;

        /// <summary>
        /// Attached property that affects measure: a change remeasures the panel and, through
        /// OnItemSizeChanged, clears the valid-size flag so the next measure probes again. Zero,
        /// the default, means the width comes from a measured child.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.RegisterAttached("ItemWidth", typeof(double), typeof(VirtualizingWrapPanel),
                new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnItemSizeChanged));

        /// <summary>
        /// Same as ItemWidthProperty, for the cell height.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.RegisterAttached("ItemHeight", typeof(double), typeof(VirtualizingWrapPanel),
                new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnItemSizeChanged));

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        // 子控件的大小
        internal Size MeasuredItemSize
        {
            get { return mMeasuredItemSize; }
            private set
            {
                // A positive ItemWidth overrides the measured width, and the result is rounded up;
                // e.g. ItemWidth 0 and a desired width of 80.3 give 81.
                mMeasuredItemSize.Width = Math.Ceiling(this.ItemWidth > 0 ? this.ItemWidth : value.Width);
                mMeasuredItemSize.Height = Math.Ceiling(this.ItemHeight > 0 ? this.ItemHeight : value.Height);
            }
        }

        // 测量得到的扩展后的大小
        internal Size MeasuredSize
        {
            get { return mMeasuredSize; }
            private set
            {
                // Both values are copied into the existing field; MeasureOverride returns this
                // size.
                mMeasuredSize.Width = value.Width;
                mMeasuredSize.Height = value.Height;
            }
        }

        // 子项的大小是否是有效值
        internal bool HasValidItemSize
        {
            get
            {
                // False after ItemWidth or ItemHeight changes until the probing pass of
                // MeasureOverride sets the flag again; while false, MeasureOverride generates from
                // item 0 to find a size.
                return (mbHasValidItemSize && RibbonUtil.IsValidNonZeroSize(MeasuredItemSize));
            }
        }
        #region IScrollInfo
        public ScrollViewer ScrollOwner
        {
            get { return mOwnerScrollViewer; }
            set { mOwnerScrollViewer = value; }
        }

        public bool CanHorizontallyScroll
        {
            get { return mbCanHScroll; }
            set { mbCanHScroll = value; }
        }

        public bool CanVerticallyScroll
        {
            get { return mbCanVScroll; }
            set { mbCanVScroll = value; }
        }

        public double HorizontalOffset
        {
            get { return mOffset.X; }
        }

        public double VerticalOffset
        {
            get { return mOffset.Y; }
        }

        public double ExtentHeight
        {
            get { return this.mExtent.Height; }
        }

        public double ExtentWidth
        {
            get { return this.mExtent.Width; }
        }

        public double ViewportHeight
        {
            get { return this.mViewport.Height; }
        }

        public double ViewportWidth
        {
            get { return this.mViewport.Width; }
        }

        #endregion
        #region private method

        // 返回键盘焦点是否能进入该窗体
        private bool IsKeyboardNavigationEnabled
        {
            get
            {
                // Directional navigation is read from the owning ItemsControl, or from the panel
                // itself when there is none; any mode other than None makes the panel keep extra
                // rows realized.
                ItemsControl itemsOwner = ItemsControl.GetItemsOwner(this);
                object avoidWarningFor = (itemsOwner != null) ? itemsOwner : this;

                return (KeyboardNavigation.GetDirectionalNavigation((DependencyObject)avoidWarningFor) != KeyboardNavigationMode.None);
            }
        }

        // 子控件的项数
        int ItemCount
        {
            get
            {
                ItemsControl itemOwner = ItemsControl.GetItemsOwner(this);
                // Zero when the panel has no items owner or the owner has no items.
                return ((null != itemOwner) && itemOwner.HasItems) ? itemOwner.Items.Count : 0;
            }
        }

        private int ChildrenPerRow
        {
            get { return mnChildrenPerRow; }
            set { mnChildrenPerRow = value; }
        }
        #endregion
        public VirtualizingWrapPanel()
        {
            // SetVerticalOffset later changes only this transform's Y, so the instance set here
            // carries all scrolling.
            this.RenderTransform = mRenderTransform;
        }

        /// <summary>
        /// Works in two modes. With a valid cell size it computes the visible range from the scroll
        /// state and generates only those items. Otherwise it probes from item 0, takes the first
        /// child with a positive desired size as the cell size and narrows the range at once. It
        /// then realizes keyboard-navigation rows, posts the cleanup of out-of-range containers,
        /// and returns the grid width by the smaller of extent and available height.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // 如果子控件为空，就直接返回
            var itemsControl = ItemsControl.GetItemsOwner(this);
            if (itemsControl == null)
            {
                // Without an items owner there is nothing to generate, so the base panel measure
                // is used.
                return base.MeasureOverride(availableSize);
            }

            int itemCount = (itemsControl != null && itemsControl.HasItems) ? itemsControl.Items.Count : 0;
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            bool foundFirstChild = false;

            int firstVisibleItemIndex;
            int lastVisibleItemIndex;

            // UpdateScrollInfo runs first because it sets ChildrenPerRow and the viewport that
            // GetChildrenRangeToGenerate reads.
            if (this.HasValidItemSize == true)
            {
                // 如果子项的大小数据有效，计算虚拟化滚动范围
                this.UpdateScrollInfo(availableSize);
                // 计算子项的可见范围
                this.GetChildrenRangeToGenerate(out firstVisibleItemIndex, out lastVisibleItemIndex);
            }
            else
            {
                // 如果子项的大小数据无效，设置子项传递的参数
                foundFirstChild = true;
                firstVisibleItemIndex = 0;
                // Probing starts with the whole list as its range; with no items this is -1 and
                // the loop below does not run.
                lastVisibleItemIndex = itemCount - 1;
            }

            // Get the generator position of the first visible data item
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(firstVisibleItemIndex);
            Size realizeAs = new Size(availableSize.Width, availableSize.Height);
            // In the valid-size mode every child is measured with exactly the cell size.
            Size childConstraint = new Size(this.MeasuredItemSize.Width, this.MeasuredItemSize.Height);
            // 子项大小属性有效时使用属性值，否则使用可用区域的大小
            if (foundFirstChild == true)
            {
                // While probing, a valid ItemWidth or ItemHeight is used as the constraint,
                // otherwise the full available length, so the child can report its natural size.
                childConstraint.Width = RibbonUtil.IsValidNonZeroLength(this.ItemWidth) ?
                    this.ItemWidth : realizeAs.Width;
                childConstraint.Height = RibbonUtil.IsValidNonZeroLength(this.ItemHeight) ?
                    this.ItemHeight : realizeAs.Height;
            }
            // Go through the children and make sure they are realized and sized properly
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;

            // childIndex, the InternalChildren slot for the first generated container, is
            // startPos.Index when startPos is a realized container (Offset 0) and startPos.Index +
            // 1 when it lies after one; e.g. with nothing realized, position (-1, n) gives slot 0.
            // Passing true lets generation start at an already realized item.
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                // Set once a size is found, so the cell size comes from the first child with a
                // positive size; later children are only measured with the new constraint.
                bool foundNewItemSize = false;
                // The loop bound is re-read every pass, so when the GetChildrenRangeToGenerate call
                // below recomputes lastVisibleItemIndex the probing pass stops at the real visible
                // range instead of realizing the whole list.
                for (int itemIndex = firstVisibleItemIndex; itemIndex <= lastVisibleItemIndex; ++itemIndex, ++childIndex)
                {
                    UIElement child = this.GenerateChild(generator, childIndex);
                    // 跳过null
                    if (child == null)
                    {
                        // The for increment still runs, so itemIndex and childIndex stay in step.
                        continue;
                    }
                    child.Measure(childConstraint);
                    // Size detection runs only in probing mode and only until the first usable
                    // size.
                    if (foundFirstChild == true && foundNewItemSize == false)
                    {
                        if (child.DesiredSize.Width > 0 && child.DesiredSize.Height > 0)
                        {
                            // 更新测量得到的子项大小值
                            this.MeasuredItemSize = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
                            this.mbHasValidItemSize = true;
                            // 使用更新的子项大小设置约束
                            childConstraint = this.MeasuredItemSize;
                            // 更新有限宽度的父窗体可用区域的参数
                            if (Double.IsInfinity(realizeAs.Width) == true)
                            {
                                // With unbounded width the panel lays out one column of the
                                // measured width.
                                realizeAs.Width = this.MeasuredItemSize.Width;
                            }
                            if (Double.IsInfinity(realizeAs.Height) == true)
                            {
                                // With unbounded height every row counts as visible: the height
                                // becomes the full extent height, e.g. 10 items in 1 column of
                                // cells 30 high gives 300.
                                realizeAs.Height = this.CalculateExtent(realizeAs, itemCount).Height;
                            }
                            this.UpdateScrollInfo(realizeAs);
                            // Recomputing here lowers lastVisibleItemIndex, which ends the probing
                            // loop at the visible range.
                            this.GetChildrenRangeToGenerate(out firstVisibleItemIndex, out lastVisibleItemIndex);
                            foundNewItemSize = true;
                        }
                    }
                }
                // No child had a positive size, or there were no items: the cell size falls back
                // to ItemWidth/ItemHeight or the 24-pixel line offset, and the valid-size flag is
                // still set.
                if (foundFirstChild == true && foundNewItemSize == false)
                {
                    // 确认有子项可见
                    if (itemCount > 0)
                    {
                        // 子项存在且正度量为非零值
                        if (this.MeasuredItemSize.Width <= 0 || this.MeasuredItemSize.Height <= 0)
                        {
                            // 如果正度量数据无效，使用属性值或者默认值
                            this.MeasuredItemSize = new Size(
                                ItemWidth > 0 ? ItemWidth : VirtualizingWrapPanel.scrollLineOffset,
                                ItemHeight > 0 ? ItemHeight : VirtualizingWrapPanel.scrollLineOffset);
                        }
                    }
                    this.mbHasValidItemSize = true;
                    if (Double.IsInfinity(realizeAs.Width) == true)
                    {
                        realizeAs.Width = this.MeasuredItemSize.Width;
                    }
                    if (Double.IsInfinity(realizeAs.Height) == true)
                    {
                        realizeAs.Height = this.CalculateExtent(realizeAs, itemCount).Height;
                    }
                    this.UpdateScrollInfo(realizeAs);
                    this.GetChildrenRangeToGenerate(out firstVisibleItemIndex, out lastVisibleItemIndex);
                }
            } // 结束using

            // 实现项焦点的键盘导航，满足：
            // * 键盘导航已启用
            // * 可见区域是完整的
            // * 有一行或更多的子项是可见的

            if (this.IsKeyboardNavigationEnabled)
            {
                // The two blocks below realize the first and the last colCount items of the whole
                // list when they lie outside the generated range, matching what
                // DeleteItemsNotInVisibleRange keeps while navigation is on.
                int colCount = this.ChildrenPerRow;
                // 如果第一行完全可见，确认之前的行是实际化的
                if (firstVisibleItemIndex >= colCount)
                {
                    int firstVisibleRowFirstChild = 0;
                    // Items 0 to colCount - 1: the list's first row, not the first visible row.
                    int firstVisibleRowLastChild = colCount - 1;
                    // 使生成器指向第一个子项
                    startPos = generator.GeneratorPositionFromIndex(firstVisibleRowFirstChild);
                    // A new generator sequence starts here, so the child slot is worked out again
                    // from the new start position.
                    childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
                    using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
                    {
                        for (int itemIndex = firstVisibleRowFirstChild; itemIndex <= firstVisibleRowLastChild; ++itemIndex, ++childIndex)
                        {
                            UIElement child = this.GenerateChild(generator, childIndex);
                            if (child == null)
                            {
                                continue;
                            }
                            child.Measure(childConstraint);
                        }
                    }
                }
                // 如果最后一行可见，确认下一行的子项也被生成了
                if (lastVisibleItemIndex < (itemCount - colCount))
                {
                    int lastVisibleRowFirstChild = itemCount - colCount;
                    // E.g. 10 items and 3 columns realize items 7 to 9.
                    int lastVisibleRowLastChild = itemCount - 1;

                    // 使生成器指向第一个子项
                    startPos = generator.GeneratorPositionFromIndex(lastVisibleRowFirstChild);
                    childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
                    using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
                    {
                        for (int itemIndex = lastVisibleRowFirstChild; itemIndex <= lastVisibleRowLastChild; ++itemIndex, ++childIndex)
                        {
                            UIElement child = this.GenerateChild(generator, childIndex);
                            if (child == null)
                            {
                                continue;
                            }
                            child.Measure(childConstraint);
                        }
                    }
                }
            }

            // 请求在空闲时删除不可见的子控件
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                    new DeleteItemsNotInVisibleRangeDelegate(DeleteItemsNotInVisibleRange));

            // Resolved again for the case where no probing ran and the available height was
            // unbounded.
            if (Double.IsInfinity(realizeAs.Height) == true)
            {
                realizeAs.Height = this.CalculateExtent(realizeAs, itemCount).Height;
            }
            // Width is the used grid width, e.g. 3 columns of 100 give 300 even when more space is
            // offered; height is capped by the extent, so a short list asks only for its rows.
            MeasuredSize = new Size(this.ChildrenPerRow * this.MeasuredItemSize.Width,
                ((this.mExtent.Height > realizeAs.Height) ? realizeAs.Height : this.mExtent.Height));
            return (MeasuredSize);
        }

        /// <summary>
        /// Generates the next container from the generator's current position. A newly created
        /// container is inserted at childIndex, so InternalChildren stay in item order, and is
        /// prepared after it joins the visual tree; an already realized container is returned as it
        /// is.
        /// </summary>
        private UIElement GenerateChild(IItemContainerGenerator generator, int childIndex)
        {
            bool newlyRealized;
            UIElement child = generator.GenerateNext(out newlyRealized) as UIElement;
            if (newlyRealized == true)
            {
                if (childIndex >= this.InternalChildren.Count)
                {
                    this.AddInternalChild(child);
                }
                else
                {
                    this.InsertInternalChild(childIndex, child);
                }
                generator.PrepareItemContainer(child);
            }
            return (child);
        }

        /// <summary>
        /// Updates scroll info with the final size so ChildrenPerRow matches it, then places each
        /// realized container in its grid cell by item index; e.g. with 4 columns item 9 goes to
        /// row 2, column 1, at (w, 2h). Positions are in full-extent coordinates; the render
        /// transform moves the scrolled part into view.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            this.UpdateScrollInfo(finalSize);
            int colCount = this.ChildrenPerRow;
            Rect rcChild = new Rect();
            for (int childIndex = 0; childIndex < this.Children.Count; ++childIndex)
            {
                UIElement child = this.Children[childIndex];
                // InternalChildren hold only realized items, so the item index comes from the
                // generator, not from childIndex.
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(childIndex, 0));
                // 按行优先排列子项
                int row = itemIndex / colCount;
                int col = itemIndex % colCount;
                rcChild.X = col * this.MeasuredItemSize.Width;
                rcChild.Y = row * this.MeasuredItemSize.Height;
                rcChild.Width = this.MeasuredItemSize.Width;
                rcChild.Height = this.MeasuredItemSize.Height;
                child.Arrange(rcChild);
            }
            return (finalSize);
        }

        /// <summary>
        /// Runs the base behavior, then scrolls as a user scroll, which remembers the top item and
        /// remeasures.
        /// </summary>
        protected override void BringIndexIntoView(int index)
        {
            base.BringIndexIntoView(index);
            this.BringIndexIntoView(index, true);
        }

        /// <summary>
        /// Scrolls to the top of the row containing index, e.g. index 10 with 4 columns gives row 2
        /// and offset 2 × cell height, clamped by SetVerticalOffset. With isScrolling false, as
        /// from UpdateScrollInfo during layout, no remeasure is requested and the remembered first
        /// item is kept. Nothing happens while the column count is 0.
        /// </summary>
        private void BringIndexIntoView(int index, bool isScrolling)
        {
            int colCount = this.ChildrenPerRow;
            if (colCount != 0)
            {
                int rowIndex = index / colCount;
                this.SetVerticalOffset(rowIndex * this.MeasuredItemSize.Height, isScrolling);
            }
        }

        private delegate void DeleteItemsNotInVisibleRangeDelegate();

        /// <summary>
        /// Posted at ContextIdle after every measure, so containers are removed outside the layout
        /// pass. It walks InternalChildren from the end, so removals do not shift indexes still to
        /// visit, and drops both the generator entry and the child for each item outside the range
        /// from GetChildrenRangeToGenerate.
        /// </summary>
        private void DeleteItemsNotInVisibleRange()
        {
            int firstVisibleItemIndex;
            int lastVisibleItemIndex;
            this.GetChildrenRangeToGenerate(out firstVisibleItemIndex, out lastVisibleItemIndex);

            UIElementCollection childCollection = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            int itemCount = (itemsControl != null && itemsControl.HasItems) ? itemsControl.Items.Count : 0;
            int colCount = this.ChildrenPerRow;

            bool keyboardNavigationEnabled = this.IsKeyboardNavigationEnabled;

            int deleteRangeCount = 0;
            for (int childIndex = childCollection.Count - 1; childIndex >= 0; --childIndex)
            {
                GeneratorPosition actualPos = new GeneratorPosition(childIndex, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(actualPos);
                // Make sure to not virtualize items outside of visible range. Also if keyboard navigation in 
                // the panel is enabled we don't virtualize the first and last row.
                if (itemIndex < firstVisibleItemIndex || itemIndex > lastVisibleItemIndex)
                {
                    // E.g. with navigation on, 20 items and 3 columns, items 0-2 and 17-19 are
                    // kept even when out of range.
                    if (!keyboardNavigationEnabled
                        || (itemIndex >= colCount && itemIndex < itemCount - colCount))
                    {
                        ++deleteRangeCount;
                        // The generator entry and the child are removed at the same position,
                        // keeping generator positions and InternalChildren indexes aligned.
                        generator.Remove(actualPos, 1);
                        this.RemoveInternalChildRange(childIndex, 1);
                    }
                }
            } // 结束for
        }

        /// <summary>
        /// For Remove, Replace and Move the affected containers are dropped from InternalChildren
        /// at the generator position; other actions, such as Add and Reset, fall to the default
        /// branch with no change here.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    this.RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;

                default:
                    break;
            }
        }

        #region helper method

        /// <summary>
        /// Column count is the number of whole cells that fit in a finite width, at least 1, or the
        /// realized child count when the width is infinite; it is also stored as ChildrenPerRow.
        /// E.g. width 350, cells 100 × 40 and 10 items give 3 columns, ceil(10 / 3) = 4 rows and an
        /// extent of 300 × 160.
        /// </summary>
        private Size CalculateExtent(Size availableSize, int itemCount)
        {
            int visibleColCount = availableSize.Width != Double.PositiveInfinity ?
                Math.Max(1, (int)Math.Floor(availableSize.Width / this.MeasuredItemSize.Width)) :
                this.Children.Count;
            this.ChildrenPerRow = Math.Max(visibleColCount, 1);
            return (new Size(visibleColCount * this.MeasuredItemSize.Width, this.MeasuredItemSize.Height * Math.Ceiling((double)itemCount / visibleColCount)));
        }

        /// <summary>
        /// The visible range is widened by one full row on each side when keyboard navigation is on
        /// and clamped to the list; e.g. visible items 6-11, 3 columns and 20 items give 3-14.
        /// </summary>
        private void GetChildrenRangeToGenerate(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
        {
            this.GetVisibleRange(out firstVisibleItemIndex, out lastVisibleItemIndex);
            if (this.IsKeyboardNavigationEnabled == true)
            {
                // 如果存在键盘焦点，设置导航范围，延伸为一整行的子项
                int colCount = this.ChildrenPerRow;
                int itemCount = this.ItemCount;
                firstVisibleItemIndex = Math.Max(firstVisibleItemIndex - colCount, 0);
                lastVisibleItemIndex = Math.Min(lastVisibleItemIndex + colCount, itemCount - 1);
            }
        }

        /// <summary>
        /// Maps the vertical offset and viewport height to item indexes by whole rows, partly
        /// visible rows included. E.g. offset 150, viewport 200, cell height 100, 3 columns: first
        /// = floor(1.5) × 3 = 3, last = ceil(3.5) × 3 - 1 = 11. The last index is clamped to
        /// itemCount - 1, so an empty list gives -1.
        /// </summary>
        private void GetVisibleRange(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
        {
            // Find the first visible row
            int visibleColCount = this.ChildrenPerRow;
            firstVisibleItemIndex = (int)Math.Floor(this.mOffset.Y / this.MeasuredItemSize.Height) * visibleColCount;
            lastVisibleItemIndex = (int)Math.Ceiling((this.mOffset.Y + this.mViewport.Height) / this.MeasuredItemSize.Height) * visibleColCount - 1;

            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            var itemCount = (itemsControl != null && itemsControl.HasItems) ? itemsControl.Items.Count : 0;
            if (lastVisibleItemIndex >= itemCount)
            {
                lastVisibleItemIndex = itemCount - 1;
            }
        }

        /// <summary>
        /// Recomputes columns and extent for availableSize and stores it as the viewport, telling
        /// the ScrollViewer about each change. A changed viewport clamps the current offset again;
        /// a changed extent then scrolls back to the row of the remembered first item, so a resize
        /// that changes the column count keeps the same items at the top. The viewport is stored
        /// before that scroll so its clamp uses the new height.
        /// </summary>
        private void UpdateScrollInfo(Size availableSize)
        {
            var itemsControl = ItemsControl.GetItemsOwner(this);
            int itemCount = (itemsControl != null && itemsControl.HasItems) ? itemsControl.Items.Count : 0;
            bool invalidateScrollInfo = false;
            // 计算可扩展长度是基于可用空间宽度和子项个数的
            Size extent = this.CalculateExtent(availableSize, itemCount);
            // An unlimited height shows every row.
            if (Double.IsInfinity(availableSize.Height))
            {
                availableSize.Height = extent.Height;
            }
            if (extent != this.mExtent)
            {
                // 扩展长度改变后，设置值，滚动条重新计算
                this.mExtent = extent;
                if (this.mOwnerScrollViewer != null)
                {
                    this.mOwnerScrollViewer.InvalidateScrollInfo();
                }
                invalidateScrollInfo = true;
            }

            if (availableSize != this.mViewport)
            {
                this.mViewport = availableSize;
                if (this.mOwnerScrollViewer != null)
                {
                    this.mOwnerScrollViewer.InvalidateScrollInfo();
                }
                // 可见区域改变后，重新设置偏移位置
                this.SetVerticalOffset(this.mOffset.Y, false);
            }

            if (invalidateScrollInfo == true)
            {
                this.BringIndexIntoView(this.mnFirstVisibleItemIndex, false);
            }
        }

        #endregion

        #region IScrollInfo Members

        /// <summary>
        /// Line and wheel steps move 24 pixels and page steps one viewport height, all through
        /// SetVerticalOffset, which clamps the offset and remeasures.
        /// </summary>
        public void LineUp()
        {
            this.SetVerticalOffset(this.VerticalOffset - VirtualizingWrapPanel.scrollLineOffset);
        }

        public void LineDown()
        {
            this.SetVerticalOffset(this.VerticalOffset + VirtualizingWrapPanel.scrollLineOffset);
        }

        public void PageUp()
        {
            this.SetVerticalOffset(this.VerticalOffset - this.mViewport.Height);
        }

        public void PageDown()
        {
            this.SetVerticalOffset(this.VerticalOffset + this.mViewport.Height);
        }

        public void MouseWheelUp()
        {
            this.SetVerticalOffset(this.VerticalOffset - VirtualizingWrapPanel.scrollLineOffset);
        }

        public void MouseWheelDown()
        {
            this.SetVerticalOffset(this.VerticalOffset + VirtualizingWrapPanel.scrollLineOffset);
        }

        /// <summary>
        /// The horizontal members have empty bodies; content moves only vertically.
        /// </summary>
        public void LineLeft()
        {
        }

        public void LineRight()
        {
        }

        /// <summary>
        /// Looks for the realized container that is visual. If its item is above the visible range,
        /// its row is scrolled to the top; if below, to the bottom: row × h - viewport + h. E.g.
        /// row 7, h 100 and viewport 300 give 500, showing 500-800 with row 7 at 700-800. A visual
        /// not among the children changes nothing, and the returned Rect is empty.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            int firstVisibleItemIndex;
            int lastVisibleItemIndex;
            this.GetVisibleRange(out firstVisibleItemIndex, out lastVisibleItemIndex);

            UIElementCollection childCollection = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            int colCount = this.ChildrenPerRow;
            for (int childIndex = 0; childIndex < childCollection.Count; ++childIndex)
            {
                Visual child = childCollection[childIndex];
                if (child == visual)
                {
                    GeneratorPosition actualPos = new GeneratorPosition(childIndex, 0);
                    int itemIndex = generator.IndexFromGeneratorPosition(actualPos);
                    if (itemIndex < firstVisibleItemIndex)
                    {
                        // 满足元素未在可见范围内的条件
                        int row = itemIndex / colCount;
                        this.SetVerticalOffset(row * this.MeasuredItemSize.Height);
                    }
                    else if (itemIndex > lastVisibleItemIndex)
                    {
                        // 满足元素未在可见范围内的条件
                        int row = itemIndex / colCount;
                        this.SetVerticalOffset(row * this.MeasuredItemSize.Height - this.mViewport.Height + this.MeasuredItemSize.Height);
                    }
                    break;
                }
            }
            return (new Rect());
        }

        public void MouseWheelLeft()
        {
        }

        public void MouseWheelRight()
        {
        }

        public void PageLeft()
        {
        }

        public void PageRight()
        {
        }

        public void SetHorizontalOffset(double offset)
        {
        }

        public void SetVerticalOffset(double offset)
        {
            this.SetVerticalOffset(offset, true);
        }

        /// <summary>
        /// Clamps offset to [0, extent - viewport], or to 0 when the viewport is at least as tall
        /// as the extent; e.g. extent 1000, viewport 300 and a request of 800 give 700. The render
        /// transform is then moved. With isScrolling true it also remembers the first item of the
        /// top row and invalidates measure so the newly visible rows are realized.
        /// </summary>
        public void SetVerticalOffset(double offset, bool isScrolling)
        {
            if (offset < 0 || this.mViewport.Height >= this.mExtent.Height)
            {
                offset = 0;
            }
            else
            {
                if ((offset + this.mViewport.Height) >= this.mExtent.Height)
                {
                    offset = (this.mExtent.Height - this.mViewport.Height);
                }
            }
            this.mOffset.Y = offset;

            if (isScrolling == true)
            {
                // 滚动发生时，重置以第一个子项号为基础的可视范围
                int colCount = this.ChildrenPerRow;
                // E.g. offset 250, cell height 100 and 3 columns give item 6.
                this.mnFirstVisibleItemIndex = (int)Math.Floor(this.mOffset.Y / this.MeasuredItemSize.Height) * colCount;
            }

            if (this.mOwnerScrollViewer != null)
            {
                this.mOwnerScrollViewer.InvalidateScrollInfo();
            }
            this.mRenderTransform.Y = -offset;
            if (isScrolling == true)
            {
                this.InvalidateMeasure();
            }
        }

        #endregion
        #region item size change
        /// <summary>
        /// Cleared by OnItemSizeChanged and set by the probing pass of MeasureOverride.
        /// </summary>
        bool mbHasValidItemSize = false;
        /// <summary>
        /// Callback for both size properties; forwards to the instance method of the panel whose
        /// value changed.
        /// </summary>
        private static void OnItemSizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            VirtualizingWrapPanel panel = obj as VirtualizingWrapPanel;
            panel.OnItemSizeChanged(args);
        }

        private void OnItemSizeChanged(DependencyPropertyChangedEventArgs args)
        {
            // 子项大小的参数改变后，重置子项大小有效标志为false
            this.mbHasValidItemSize = false;
        }
        #endregion
    }
}
