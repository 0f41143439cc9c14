// jQuery Tools is not served by the npm registry, and no exported page calls it; kept so the
// pages find every script they load.
