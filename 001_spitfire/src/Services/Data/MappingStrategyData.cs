namespace Spitfire.Services.Data
{
    /// <summary>
    ///     Descritpes a capture screen input.
    /// </summary>
    public class MappingStrategyData
    {
        /// <summary>
        ///     Gets or sets the name of the db column that the capture screen input will be mapped to.
        /// </summary>
        /// <value>The name of the column.</value>
        public string ColumnName { get; set; }

        /// <summary>
        ///     Gets or sets the mapping strategy to use for the capture screen input.
        /// </summary>
        /// <value>The name of the mapping strategy.</value>
        public string MappingStrategyName { get; set; }
    }
}
