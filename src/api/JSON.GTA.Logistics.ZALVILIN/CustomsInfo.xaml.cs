/*
 * User control that edits the customs product lines of an order through the Datas dependency
 * property. Its delete button removes the product held in the button's Tag after the user
 * confirms. It refuses when only one product is left, so an order always keeps at least one
 * declaration line.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using JSON.GTA.ControlLibrary;
using CommonTypes;
using System.Collections.ObjectModel;
using JSON.GTA.Logistics;
using JSON.GTA.ShippingInfo;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.ZALVILIN
{
    public partial class CustomsInfo : UserControl
    {
        public CustomsInfo()
        {
            InitializeComponent();
        }

        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }

        public static readonly DependencyProperty DatasProperty =
            DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo), new PropertyMetadata(null));

        /// <summary>
        /// Nothing happens when Datas is null. With two or more items the user is asked to confirm
        /// the removal, and with one item a message explains that it must remain.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            ImageButton btn = sender as ImageButton;
            var des = Datas;

            if (des != null)
            {
                if (des.Count > 1)
                {
                    if (MessageBoxHelper.Confirm("确定移除指定报关产品?"))
                    {
                        OrderProduct info = btn.Tag as OrderProduct;
                        des.Remove(info);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("至少保留一项报关产品");
                }
            }
        }
    }
}
