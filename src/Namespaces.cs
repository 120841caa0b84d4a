// The maker's namespaces that files only import, with nothing used from them.
