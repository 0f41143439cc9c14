{Actions}
