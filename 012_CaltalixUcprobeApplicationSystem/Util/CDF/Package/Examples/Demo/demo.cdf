<?xml version="1.0"?>
<ArrayOfSymbolElem>
  <SymbolElem><Name>GPIO</Name><Children>
    <SymbolElem><Name>DATA</Name><DataType>unsigned int</DataType><MemoryAddress>40000000</MemoryAddress><Size>4</Size></SymbolElem>
    <SymbolElem><Name>DIR</Name><DataType>unsigned int</DataType><MemoryAddress>40000004</MemoryAddress><Size>4</Size></SymbolElem>
  </Children></SymbolElem>
  <SymbolElem><Name>TIMER</Name><Children>
    <SymbolElem><Name>COUNT</Name><DataType>unsigned int</DataType><MemoryAddress>40001000</MemoryAddress><Size>4</Size></SymbolElem>
    <SymbolElem><Name>CTRL</Name><DataType>unsigned short</DataType><MemoryAddress>40001004</MemoryAddress><Size>2</Size></SymbolElem>
  </Children></SymbolElem>
</ArrayOfSymbolElem>
