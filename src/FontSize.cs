/*
 * Supplies the choices for the editor's font size box. FontSize pairs a display Name with a
 * numeric FontID. EditWindow's ComboBox_SelectionChanged reads FontID and passes it on through
 * Editor.Tag. FontSizeArr fills an observable list with a leading caption entry and then the sizes
 * in ascending order.
 */
namespace DazzleUI2.Demo
{
    public class FontSize
    {
        public string Name { get; set; }
        /// <summary>
        /// Holds the size value itself, such as 10.5, not a lookup key.
        /// </summary>
        public double FontID { get; set; }
        public FontSize()
        {

        }
    }
    public class FontSizeArr : System.Collections.ObjectModel.ObservableCollection<FontSize>
    {
        public FontSizeArr()
        {
            // The first entry shows a caption instead of a number, but its FontID is 12, so
            // choosing it applies the same size as the "12" entry.
            this.Add(new FontSize() { FontID = 12, Name = "文字大小" });
            this.Add(new FontSize() { FontID = 5, Name = "5" });
            this.Add(new FontSize() { FontID = 5.5, Name = "5.5" });
            this.Add(new FontSize() { FontID = 6.5, Name = "6.5" });
            this.Add(new FontSize() { FontID = 7.5, Name = "7.5" });
            this.Add(new FontSize() { FontID = 8, Name = "8" });
            this.Add(new FontSize() { FontID = 9, Name = "9" });
            this.Add(new FontSize() { FontID = 10, Name = "10" });
            this.Add(new FontSize() { FontID = 10.5, Name = "10.5" });
            this.Add(new FontSize() { FontID = 11, Name = "11" });
            this.Add(new FontSize() { FontID = 12, Name = "12" });
            this.Add(new FontSize() { FontID = 14, Name = "14" });
            this.Add(new FontSize() { FontID = 16, Name = "16" });
            this.Add(new FontSize() { FontID = 18, Name = "18" });
            this.Add(new FontSize() { FontID = 20, Name = "20" });
            this.Add(new FontSize() { FontID = 22, Name = "22" });
            this.Add(new FontSize() { FontID = 24, Name = "24" });
            this.Add(new FontSize() { FontID = 26, Name = "26" });
            this.Add(new FontSize() { FontID = 28, Name = "28" });
            this.Add(new FontSize() { FontID = 36, Name = "36" });
            this.Add(new FontSize() { FontID = 48, Name = "48" });
            this.Add(new FontSize() { FontID = 72, Name = "72" });
        }
    }
}
