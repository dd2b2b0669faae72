/*
 * Compares two ListView items by the text of one subitem, ignoring case. The sort order then keeps
 * the result, negates it, or treats every pair as equal. SortColumn and Order are read on each
 * Compare call, so they must be set before a sort starts.
 */
using System.Collections;
using System.Windows.Forms;
namespace WordDown {
    class ListViewColumnSorter : IComparer {
        /// <summary>
        /// 指定按照哪个列排序(保存当前列的索引)
        /// </summary>
        private int ColumnToSort;
        /// <summary>
        /// 指定排序的方式(保存排序的 方式)
        /// </summary>
        private SortOrder OrderOfSort;
        /// <summary>
        /// 声明CaseInsensitiveComparer类对象,不区分大小写
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ListViewColumnSorter() {
            //默认按照第一个列排序
            ColumnToSort = 0;
            //排序方式为不进行排序
            OrderOfSort = SortOrder.None;
            //初始化
            ObjectCompare = new CaseInsensitiveComparer();
        }
        /// <summary>
        /// 重写IComparer 接口( 排序使用的函数)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y) {
            // Values are compared as text, so the IDs "10" and "9" sort with "10" first in
            // ascending order, because '1' is less than '9'. A SortColumn past an item's subitem
            // count makes the indexing throw.
            int compareResult;
            ListViewItem listviewX, listviewY;
            // 将比较对象转换为ListViewItem对象
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;
            //根据上边定义的ColumnToSort变量值对相应的列进行排序
            //(指定列的值按设置的方式进行比较)
            compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
            // 根据上边对ListViewColumnSorter类的定义中的OrderOfSort的排序方式得到正确返回值
            if (OrderOfSort == SortOrder.Ascending) {
                return compareResult; //如果是正序，返回正确的比较结果
            } else if (OrderOfSort == SortOrder.Descending){
                //如果是反序，返回负的比较结果
                return (-compareResult);
            } else {
                //不排序时,返回0
                return 0;
            }
        }//Compare
        /// <summary>
        /// 获取或设置按照哪一列排序.
        /// </summary>
        public int SortColumn {
            // No range check is done here; a bad index fails only when Compare reads the subitem.
            set {
                ColumnToSort = value;
            }
            get {
                return ColumnToSort;
            }
        }
        /// <summary>
        /// 获取或设置排序方式.
        /// </summary>
        public SortOrder Order {
            // Setting None makes Compare report every pair as equal, so the sort leaves no defined
            // order.
            set {
                OrderOfSort = value;
            }
            get {
                return OrderOfSort;
            }
        }
    }
}
