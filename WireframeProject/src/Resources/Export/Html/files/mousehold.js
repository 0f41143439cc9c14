// The mousehold plug-in is not served by the npm registry, and no exported page calls it.
