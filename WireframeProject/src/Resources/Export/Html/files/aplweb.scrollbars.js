// The custom scrollbars plug-in is not served by the npm registry; scroll panels use the
// browser's own scrollbars (overflow:auto), and no exported page calls it.
