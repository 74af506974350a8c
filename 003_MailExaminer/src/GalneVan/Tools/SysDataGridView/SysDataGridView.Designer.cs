namespace GalneVan.Tools.SysDataGridView
{
    partial class SysDataGridView
    {
        /// <summary>
        /// Puts the grid in virtual mode and hooks its own handlers (the designer part of this class).
        /// </summary>
        private void SetGridProperties()
        {
            this.VirtualMode = true;
            this.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SysDataGridView_CellClick);
            this.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.SysDataGridView_CellValueNeeded);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.SysDataGridView_Scroll);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.SysDataGridView_MouseWheel);
            this.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.SysDataGridView_CellPainting);
        }
    }
}
