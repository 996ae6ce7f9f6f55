namespace WELLEVAN {
    
    
    public partial class _default {
        
        /// <summary>
        /// content control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::WELLEVAN.Control.content content;
    }
}
