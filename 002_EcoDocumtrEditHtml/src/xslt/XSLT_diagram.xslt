<?xml version="1.0" encoding="utf-8"?>
<!-- A class diagram page: its image and documentation, and links to the classes placed on it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/contents/Diagram">
    <html>
      <head><title><xsl:value-of select="Name"/></title><link rel="stylesheet" type="text/css" href="style.css"/></head>
      <body>
        <p><a href="index.htm">Index</a></p>
        <h1><xsl:value-of select="Name"/></h1>
        <img src="{modlrdiagram}" alt="{Name}"/>
        <div><xsl:value-of select="doc" disable-output-escaping="yes"/></div>
        <ul>
          <xsl:for-each select="PlacedClass">
            <li><a href="{@href}.htm"><xsl:value-of select="LastKnownName"/></a></li>
          </xsl:for-each>
        </ul>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
