// Loaded by Utility/ProductReg and Utility/upfiles; nothing in the code calls into it: the text box CopyTxt is copied by hand.
