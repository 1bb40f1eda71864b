namespace TaldaTix.Properties {
    /// <summary>
    ///   The texts Color by Parameter shows while it groups the elements.
    /// </summary>
    internal partial class Resources {
        
        internal static string Please_enter_a_parameter_name => "Please enter a parameter name.";
        
        internal static string Getting_elements => "Getting elements...";
        
        internal static string No_elements_found_with_this_parameter => "No elements found with this parameter.";
        
        internal static string Collecting_distinct_values => "Collecting distinct values...";
        
        internal static string Processing__ => "Processing ";
        
        internal static string _of_ => " of ";
        
        internal static string Ready => "Ready";
    }
}
