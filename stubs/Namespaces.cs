// Stand-in: empty declarations of outside packages' namespaces that src files only import.
