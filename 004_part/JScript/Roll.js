// Loaded by the home page (Default.aspx.cs); nothing in the code calls into it (its bulletins scroll in a <marquee>).
